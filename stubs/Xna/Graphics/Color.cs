// Stand-in for the Microsoft XNA Framework 2.0: Color, a packed RGBA colour (in the Graphics namespace, as in XNA 2.0).

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        #region Fields

        private byte r;
        private byte g;
        private byte b;
        private byte a;

        #endregion

        #region Constructors

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// A colour from components in 0..1 (clamped).
        /// </summary>
        public Color(Vector4 vector)
            : this(toByte(vector.X), toByte(vector.Y), toByte(vector.Z), toByte(vector.W))
        {
        }

        #endregion

        #region Properties

        public byte R
        {
            get { return r; }
        }

        public byte G
        {
            get { return g; }
        }

        public byte B
        {
            get { return b; }
        }

        public byte A
        {
            get { return a; }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        #endregion

        #region Private Methods

        private static byte toByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0.0f, 1.0f) * 255.0f);
        }

        #endregion
    }
}
