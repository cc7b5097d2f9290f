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

        #endregion

        #region Properties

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
    }
}
