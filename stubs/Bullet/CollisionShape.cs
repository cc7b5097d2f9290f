// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// the shapes of collision objects. Each body gets its own Jitter2 shape made from these.

using Jitter2.Collision.Shapes;
using Microsoft.Xna.Framework;

namespace XnaDevRu.Bullet
{
    public abstract class CollisionShape
    {
        /// <summary>
        /// A new Jitter2 shape (a Jitter2 shape belongs to one body only).
        /// </summary>
        internal abstract RigidBodyShape CreateJitterShape();

        /// <summary>
        /// The distance from the centre to the farthest point of the shape.
        /// </summary>
        internal abstract float BoundingRadius { get; }
    }

    public class BoxShape : CollisionShape
    {
        #region Fields

        private Vector3 halfExtents;

        #endregion

        #region Constructors

        /// <summary>
        /// A box centred on its body, given its half extents (as in Bullet).
        /// </summary>
        public BoxShape(Vector3 halfExtents)
        {
            this.halfExtents = halfExtents;
        }

        #endregion

        #region Properties

        internal override float BoundingRadius
        {
            get { return halfExtents.Length(); }
        }

        #endregion

        #region Methods

        internal override RigidBodyShape CreateJitterShape()
        {
            // Jitter2's box takes the full size.
            return new Jitter2.Collision.Shapes.BoxShape(2.0f * halfExtents.X, 2.0f * halfExtents.Y, 2.0f * halfExtents.Z);
        }

        #endregion
    }

    public class SphereShape : CollisionShape
    {
        #region Fields

        private float radius;

        #endregion

        #region Constructors

        public SphereShape(float radius)
        {
            this.radius = radius;
        }

        #endregion

        #region Properties

        internal override float BoundingRadius
        {
            get { return radius; }
        }

        #endregion

        #region Methods

        internal override RigidBodyShape CreateJitterShape()
        {
            return new Jitter2.Collision.Shapes.SphereShape(radius);
        }

        #endregion
    }
}
