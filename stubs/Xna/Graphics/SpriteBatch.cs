// Stand-in for the Microsoft XNA Framework 2.0: SpriteBatch, which draws nothing but writes each visible sprite
// and each string into its device's frame record (GraphicsDevice.DrawLog).

using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch
    {
        #region Fields

        private readonly GraphicsDevice graphicsDevice;

        #endregion

        #region Constructors

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        #endregion

        #region Methods

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            recordSprite(texture, destinationRectangle, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            graphicsDevice.DrawLog.Add(string.Format(CultureInfo.InvariantCulture, "text {0} {1} {2}",
                round(position.X), round(position.Y), text));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// "sprite asset x y w h alpha", for a sprite that is not fully transparent.
        /// </summary>
        private void recordSprite(Texture2D texture, Rectangle destination, Color color)
        {
            if (color.A == 0)
            {
                return;
            }

            graphicsDevice.DrawLog.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1} {2} {3} {4} {5}",
                texture.Name, destination.X, destination.Y, destination.Width, destination.Height,
                (color.A / 255.0).ToString("0.##", CultureInfo.InvariantCulture)));
        }

        private static int round(float value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        #endregion
    }
}
