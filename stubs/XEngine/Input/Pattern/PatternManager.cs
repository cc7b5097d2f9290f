// Stand-in for the Alrotec XEngine: the button patterns that a pad watches.
using Alrotec.XEngine.Logic;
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
            GamePadPattern pattern = new GamePadPattern(LogicManager.LoadDocument(path));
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
