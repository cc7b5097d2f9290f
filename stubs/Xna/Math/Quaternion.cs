// Stand-in for the Microsoft XNA Framework 2.0: Quaternion, a rotation (q1 * q2 is the Hamilton product, as in XNA).

using NQuaternion = System.Numerics.Quaternion;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The only constructor is internal and takes a System.Numerics quaternion, while XNA's
    /// Quaternion has a public (x, y, z, w) constructor, Normalize, Slerp and more.
    /// </summary>
    public struct Quaternion
    {
        #region Fields

        public float X;
        public float Y;
        public float Z;
        public float W;

        #endregion

        #region Constructors

        internal Quaternion(NQuaternion value)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = value.W;
        }

        #endregion

        #region Static Properties

        public static Quaternion Identity
        {
            get { return new Quaternion(NQuaternion.Identity); }
        }

        #endregion

        #region Methods

        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Quaternion(NQuaternion.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        public static Quaternion Inverse(Quaternion quaternion)
        {
            return new Quaternion(NQuaternion.Inverse(quaternion.ToNumerics()));
        }

        internal NQuaternion ToNumerics()
        {
            return new NQuaternion(X, Y, Z, W);
        }

        #endregion

        #region Operators

        public static Quaternion operator *(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() * quaternion2.ToNumerics());
        }

        #endregion
    }
}
