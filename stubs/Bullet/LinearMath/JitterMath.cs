// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// conversions between XNA's math types and Jitter2's, and the velocity that carries one
// transform to another (Bullet's TransformUtil.CalculateVelocity).

using Jitter2.LinearMath;
using Microsoft.Xna.Framework;

namespace XnaDevRu.Bullet.LinearMath
{
    internal static class JitterMath
    {
        #region Conversions

        public static JVector ToJitter(Vector3 value)
        {
            return new JVector(value.X, value.Y, value.Z);
        }

        public static Vector3 ToXna(JVector value)
        {
            return new Vector3(value.X, value.Y, value.Z);
        }

        /// <summary>
        /// Splits a rotation + translation matrix (XNA: row vectors) into Jitter2's position and orientation.
        /// </summary>
        public static void FromTransform(Matrix transform, out JVector position, out JQuaternion orientation)
        {
            // Jitter2 uses column vectors: its matrix is the transpose of XNA's.
            JMatrix rotation = new JMatrix(
                transform.M11, transform.M21, transform.M31,
                transform.M12, transform.M22, transform.M32,
                transform.M13, transform.M23, transform.M33);
            orientation = JQuaternion.Normalize(JQuaternion.CreateFromMatrix(rotation));
            position = new JVector(transform.M41, transform.M42, transform.M43);
        }

        public static Matrix ToTransform(JVector position, JQuaternion orientation)
        {
            JMatrix rotation = JMatrix.CreateFromQuaternion(orientation);
            Matrix transform = Matrix.Identity;
            transform.M11 = rotation.M11; transform.M12 = rotation.M21; transform.M13 = rotation.M31;
            transform.M21 = rotation.M12; transform.M22 = rotation.M22; transform.M23 = rotation.M32;
            transform.M31 = rotation.M13; transform.M32 = rotation.M23; transform.M33 = rotation.M33;
            transform.M41 = position.X; transform.M42 = position.Y; transform.M43 = position.Z;
            return transform;
        }

        #endregion

        #region Velocity

        /// <summary>
        /// The linear and angular (world) velocity that move a body from one pose to another in timeStep.
        /// </summary>
        public static void CalculateVelocity(JVector fromPosition, JQuaternion fromOrientation,
            JVector toPosition, JQuaternion toOrientation, float timeStep,
            out JVector linearVelocity, out JVector angularVelocity)
        {
            linearVelocity = (toPosition - fromPosition) * (1.0f / timeStep);

            // The rotation still to do, in world frame: delta * from = to.
            JQuaternion delta = JQuaternion.MultiplyConjugate(toOrientation, fromOrientation);
            if (delta.W < 0)
            {
                delta = new JQuaternion(-delta.X, -delta.Y, -delta.Z, -delta.W);
            }
            JVector axis = new JVector(delta.X, delta.Y, delta.Z);
            float sinHalf = axis.Length();
            if (sinHalf < 1e-6f)
            {
                angularVelocity = axis * (2.0f / timeStep);
            }
            else
            {
                float angle = 2.0f * MathF.Atan2(sinHalf, delta.W);
                angularVelocity = axis * (angle / (sinHalf * timeStep));
            }
        }

        #endregion
    }
}
