// Stand-in for the Microsoft XNA Framework 2.0: Matrix, a 4x4 row-major transform (row vectors, translation in M41..M43).

using System.Numerics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only these members exist, while XNA's Matrix also has a public sixteen-value constructor,
    /// equality operators, Invert and many more factory methods.
    /// </summary>
    public struct Matrix
    {
        #region Fields

        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        #endregion

        #region Constructors

        internal Matrix(Matrix4x4 value)
        {
            M11 = value.M11; M12 = value.M12; M13 = value.M13; M14 = value.M14;
            M21 = value.M21; M22 = value.M22; M23 = value.M23; M24 = value.M24;
            M31 = value.M31; M32 = value.M32; M33 = value.M33; M34 = value.M34;
            M41 = value.M41; M42 = value.M42; M43 = value.M43; M44 = value.M44;
        }

        #endregion

        #region Properties

        public static Matrix Identity
        {
            get { return new Matrix(Matrix4x4.Identity); }
        }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
        }

        #endregion

        #region Methods

        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Matrix(Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            return new Matrix(Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics()));
        }

        public static Matrix CreateScale(Vector3 scales)
        {
            return new Matrix(Matrix4x4.CreateScale(scales.ToNumerics()));
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            bool result = Matrix4x4.Decompose(ToNumerics(), out System.Numerics.Vector3 s, out System.Numerics.Quaternion r, out System.Numerics.Vector3 t);
            scale = new Vector3(s);
            rotation = new Quaternion(r);
            translation = new Vector3(t);
            return result;
        }

        internal Matrix4x4 ToNumerics()
        {
            return new Matrix4x4(
                M11, M12, M13, M14,
                M21, M22, M23, M24,
                M31, M32, M33, M34,
                M41, M42, M43, M44);
        }

        #endregion

        #region Operators

        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return new Matrix(matrix1.ToNumerics() * matrix2.ToNumerics());
        }

        #endregion
    }
}
