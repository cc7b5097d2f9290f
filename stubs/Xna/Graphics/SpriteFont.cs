// Stand-in for the Microsoft XNA Framework 2.0: SpriteFont, a blank font of fixed-size characters.

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        #region Constants

        private const float CharacterWidth = 20.0f;
        private const float LineHeight = 30.0f;

        #endregion

        #region Constructors

        internal SpriteFont()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The size of the text: the longest line's characters by the number of lines.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            return new Vector2(lines.Max(line => line.Length) * CharacterWidth, lines.Length * LineHeight);
        }

        #endregion
    }
}
