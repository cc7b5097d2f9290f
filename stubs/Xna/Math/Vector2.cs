// Stand-in for the Microsoft XNA Framework 2.0: Vector2, a two-component vector.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Holds two floats with negation, scaling by a float and exact component-wise equality.
    /// </summary>
    public struct Vector2
    {
        #region Fields

        public float X;
        public float Y;

        #endregion

        #region Constructors

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector2(float value)
        {
            X = value;
            Y = value;
        }

        #endregion

        #region Static Properties

        public static Vector2 Zero
        {
            get { return new Vector2(0.0f); }
        }

        #endregion

        #region Operators

        public static Vector2 operator -(Vector2 value)
        {
            return new Vector2(-value.X, -value.Y);
        }

        public static Vector2 operator *(Vector2 value, float scaleFactor)
        {
            return new Vector2(value.X * scaleFactor, value.Y * scaleFactor);
        }

        public static bool operator ==(Vector2 value1, Vector2 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y;
        }

        public static bool operator !=(Vector2 value1, Vector2 value2)
        {
            return !(value1 == value2);
        }

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            return obj is Vector2 other && this == other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y);
        }

        #endregion
    }
}
