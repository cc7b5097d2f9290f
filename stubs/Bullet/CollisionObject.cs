// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// a collision object: its shape, pose, material, flags and activation state, held here and
// in a Jitter2 body while it belongs to a world (a Jitter2 body cannot leave its world and
// come back, so each time the object is added a new Jitter2 body is made from this state).

using Jitter2;
using Jitter2.Dynamics;
using Jitter2.LinearMath;
using XnaDevRu.Bullet.Collision;
using JRigidBody = Jitter2.Dynamics.RigidBody;

namespace XnaDevRu.Bullet
{
    public class CollisionObject
    {
        #region Fields

        private CollisionShape collisionShape;
        private CollisionFlags collisionFlags = CollisionFlags.None;
        private ActivationState activationState = ActivationState.ActiveTag;
        private float friction = 0.5f;
        private float restitution = 0.0f;
        private JVector position = JVector.Zero;
        private JQuaternion orientation = JQuaternion.Identity;
        private JRigidBody body;

        #endregion

        #region Constructors

        internal CollisionObject(CollisionShape collisionShape)
        {
            this.collisionShape = collisionShape;
        }

        #endregion

        #region Properties

        public ActivationState ActivationState
        {
            get { return activationState; }
            set
            {
                activationState = value;
                applyActivationState();
            }
        }

        public CollisionFlags CollisionFlags
        {
            get { return collisionFlags; }
            set
            {
                collisionFlags = value;
                if (body != null)
                {
                    body.MotionType = JitterMotionType;
                    applyActivationState();
                }
            }
        }

        public float Friction
        {
            get { return friction; }
            set
            {
                friction = value;
                if (body != null) body.Friction = value;
            }
        }

        /// <summary>
        /// Bounciness, 0..1. Where two objects touch, Jitter2 takes the larger of the two.
        /// </summary>
        public float Restitution
        {
            get { return restitution; }
            set
            {
                restitution = value;
                if (body != null) body.Restitution = value;
            }
        }

        internal CollisionShape CollisionShape
        {
            get { return collisionShape; }
        }

        /// <summary>
        /// The Jitter2 body, while the object belongs to a world (otherwise null).
        /// </summary>
        internal JRigidBody Body
        {
            get { return body; }
        }

        internal bool IsKinematicObject
        {
            get { return JitterMotionType == MotionType.Kinematic; }
        }

        internal MotionType JitterMotionType
        {
            get
            {
                if ((collisionFlags & CollisionFlags.KinematicObject) != 0) return MotionType.Kinematic;
                if ((collisionFlags & CollisionFlags.StaticObject) != 0) return MotionType.Static;
                return MotionType.Dynamic;
            }
        }

        internal JVector Position
        {
            get { return body != null ? body.Position : position; }
            set
            {
                position = value;
                if (body != null) body.Position = value;
            }
        }

        internal JQuaternion Orientation
        {
            get { return body != null ? body.Orientation : orientation; }
            set
            {
                orientation = value;
                if (body != null) body.Orientation = value;
            }
        }

        #endregion

        #region World membership

        /// <summary>
        /// Makes the Jitter2 body of this object in a world.
        /// </summary>
        internal virtual void Attach(World world)
        {
            body = world.CreateRigidBody();
            body.Tag = this;
            body.AddShape(collisionShape.CreateJitterShape());
            body.Position = position;
            body.Orientation = orientation;
            body.Friction = friction;
            body.Restitution = restitution;
            body.Damping = (0.0f, 0.0f);
        }

        /// <summary>
        /// Called by Attach overrides once the body has its mass: sets how it moves.
        /// </summary>
        internal void FinishAttach()
        {
            body.MotionType = JitterMotionType;
            applyActivationState();
        }

        /// <summary>
        /// Keeps the body's state here and takes the Jitter2 body out of its world.
        /// </summary>
        internal virtual void Detach(World world)
        {
            position = body.Position;
            orientation = body.Orientation;
            world.Remove(body);
            body = null;
        }

        #endregion

        #region Private methods

        private void applyActivationState()
        {
            if (body == null || body.MotionType == MotionType.Static) return;
            switch (activationState)
            {
                case ActivationState.DisableDeactivation:
                    body.DeactivationTime = TimeSpan.MaxValue;
                    body.SetActivationState(true);
                    break;
                case ActivationState.ActiveTag:
                    body.DeactivationTime = TimeSpan.FromSeconds(1);
                    body.SetActivationState(true);
                    break;
                case ActivationState.DisableSimulation:
                    body.SetActivationState(false);
                    break;
            }
        }

        #endregion
    }
}
