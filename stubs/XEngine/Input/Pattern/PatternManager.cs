// Stand-in for the Alrotec XEngine: the button patterns that a pad watches.
using System.Xml;
using Microsoft.Xna.Framework.Input;

namespace Alrotec.XEngine.Input.Pattern
{
    public class PatternManager
    {
        #region Fields

        private List<GamePadPattern> patterns = new List<GamePadPattern>();

        #endregion

        #region Methods

        public GamePadPattern Load(string path)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(Path.Combine(AppContext.BaseDirectory, Path.Combine(path.Split('\\')) + ".xml"));
            GamePadPattern pattern = new GamePadPattern(xdoc);
            patterns.Add(pattern);
            return pattern;
        }

        public void Destroy(GamePadPattern pattern)
        {
            patterns.Remove(pattern);
        }

        internal void Update(GamePadState state, GamePadState previousState, float elapsedTime)
        {
            foreach (GamePadPattern pattern in patterns.ToList())
                pattern.Update(state, previousState, elapsedTime);
        }

        #endregion
    }
}
