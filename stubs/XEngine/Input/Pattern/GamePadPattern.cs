// Stand-in for the Alrotec XEngine: buttons that, pressed in order within a time, raise an event.
using System.Globalization;
using System.Xml;
using Microsoft.Xna.Framework.Input;

namespace Alrotec.XEngine.Input.Pattern
{
    public delegate void PatternMatchedMethod();

    public class GamePadPattern
    {
        #region Fields

        private List<Buttons> buttons = new List<Buttons>();
        private float timeLimit;
        private int matched;
        private float elapsedTime;

        #endregion

        #region Events

        public event PatternMatchedMethod OnPatternMatched;

        #endregion

        #region Methods

        /// <summary>
        /// Reads a pattern file: &lt;pattern time="seconds"&gt;&lt;button name="A"/&gt;...&lt;/pattern&gt;.
        /// </summary>
        internal GamePadPattern(XmlDocument xdoc)
        {
            timeLimit = float.Parse(xdoc.DocumentElement.GetAttribute("time"), CultureInfo.InvariantCulture);
            foreach (XmlElement button in xdoc.GetElementsByTagName("button"))
                buttons.Add(Enum.Parse<Buttons>(button.GetAttribute("name")));
        }

        internal void Update(GamePadState state, GamePadState previousState, float elapsedTime)
        {
            this.elapsedTime += elapsedTime;
            if (matched > 0 && this.elapsedTime > timeLimit)
                matched = 0;

            foreach (Buttons button in buttons.Distinct())
            {
                if (!state.IsButtonDown(button) || previousState.IsButtonDown(button))
                    continue;
                if (button != buttons[matched])
                    matched = 0;
                if (button == buttons[matched])
                {
                    if (matched == 0)
                        this.elapsedTime = 0;
                    matched++;
                }
                if (matched == buttons.Count)
                {
                    matched = 0;
                    if (OnPatternMatched != null)
                        OnPatternMatched();
                }
            }
        }

        #endregion
    }
}
