// Stand-in for the Microsoft XNA Framework 2.0: Vector3, a three-component vector (row vector: v' = v * M).

using NVector3 = System.Numerics.Vector3;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only these members exist, while XNA's Vector3 also has addition, division and equality
    /// operators, Dot, Cross, Normalize and more.
    /// </summary>
    public struct Vector3
    {
        #region Fields

        public float X;
        public float Y;
        public float Z;

        #endregion

        #region Constructors

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal Vector3(NVector3 value)
            : this(value.X, value.Y, value.Z)
        {
        }

        #endregion

        #region Static Properties

        public static Vector3 Zero
        {
            get { return new Vector3(0.0f, 0.0f, 0.0f); }
        }

        public static Vector3 One
        {
            get { return new Vector3(1.0f, 1.0f, 1.0f); }
        }

        public static Vector3 Up
        {
            get { return UnitY; }
        }

        public static Vector3 UnitX
        {
            get { return new Vector3(1.0f, 0.0f, 0.0f); }
        }

        public static Vector3 UnitY
        {
            get { return new Vector3(0.0f, 1.0f, 0.0f); }
        }

        public static Vector3 UnitZ
        {
            get { return new Vector3(0.0f, 0.0f, 1.0f); }
        }

        #endregion

        #region Methods

        public float Length()
        {
            return ToNumerics().Length();
        }

        public static Vector3 Multiply(Vector3 value1, float scaleFactor)
        {
            return value1 * scaleFactor;
        }

        /// <summary>
        /// Transforms a position by a matrix (w = 1, so the translation applies).
        /// </summary>
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(NVector3.Transform(position.ToNumerics(), matrix.ToNumerics()));
        }

        /// <summary>
        /// Rotates a vector by a quaternion.
        /// </summary>
        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            return new Vector3(NVector3.Transform(value.ToNumerics(), rotation.ToNumerics()));
        }

        internal NVector3 ToNumerics()
        {
            return new NVector3(X, Y, Z);
        }

        #endregion

        #region Operators

        public static Vector3 operator -(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }

        public static Vector3 operator *(Vector3 value, float scaleFactor)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        #endregion
    }
}
