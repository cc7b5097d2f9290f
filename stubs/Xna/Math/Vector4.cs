// Stand-in for the Microsoft XNA Framework 2.0: Vector4, a four-component vector (colours handed to shaders).

namespace Microsoft.Xna.Framework
{
    public struct Vector4
    {
        #region Fields

        public float X;
        public float Y;
        public float Z;
        public float W;

        #endregion

        #region Constructors

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        #endregion
    }
}
