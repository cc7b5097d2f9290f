// Stand-in for the Microsoft XNA Framework 2.0: Rectangle, an integer screen rectangle.

namespace Microsoft.Xna.Framework
{
    public struct Rectangle
    {
        #region Fields

        public int X;
        public int Y;
        public int Width;
        public int Height;

        #endregion

        #region Constructors

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        #endregion
    }
}
