// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// a rigid body. Mass 0 makes it static; the KinematicObject flag makes it follow its motion
// state. Forces act during the next step only (as Bullet clears them after each step);
// impulses change the velocity at once. Damping is Bullet's: v *= 1 - damping * dt each step.

using Jitter2;
using Jitter2.Dynamics;
using Jitter2.LinearMath;
using Microsoft.Xna.Framework;
using XnaDevRu.Bullet.Collision;
using XnaDevRu.Bullet.LinearMath;

namespace XnaDevRu.Bullet.Dynamics
{
    public class RigidBody : CollisionObject
    {
        #region Fields

        private float mass;
        private MotionState motionState;
        private JVector linearVelocity = JVector.Zero;
        private JVector angularVelocity = JVector.Zero;
        private float linearDamping;
        private float angularDamping;
        private JVector totalForce = JVector.Zero;
        private List<(JVector Force, JVector RelativePosition)> forcesAtPoints = new List<(JVector, JVector)>();

        #endregion

        #region Constructors

        /// <summary>
        /// A rigid body placed where its motion state says (mass 0: static).
        /// </summary>
        public RigidBody(float mass, MotionState motionState, CollisionShape collisionShape)
            : base(collisionShape)
        {
            this.mass = mass;
            this.motionState = motionState;
            if (mass <= 0)
            {
                CollisionFlags = CollisionFlags | CollisionFlags.StaticObject;
            }
            if (motionState != null)
            {
                ReadMotionState();
            }
        }

        #endregion

        #region Public methods

        public static RigidBody Upcast(CollisionObject collisionObject)
        {
            return collisionObject as RigidBody;
        }

        public void ApplyCentralForce(Vector3 force)
        {
            totalForce += JitterMath.ToJitter(force);
        }

        /// <summary>
        /// A force at a point given relative to the body's centre.
        /// </summary>
        public void ApplyForce(Vector3 force, Vector3 relativePosition)
        {
            if (relativePosition.X == 0 && relativePosition.Y == 0 && relativePosition.Z == 0)
            {
                ApplyCentralForce(force);
            }
            else
            {
                forcesAtPoints.Add((JitterMath.ToJitter(force), JitterMath.ToJitter(relativePosition)));
            }
        }

        public void ApplyCentralImpulse(Vector3 impulse)
        {
            if (JitterMotionType != MotionType.Dynamic) return;
            JVector j = JitterMath.ToJitter(impulse);
            if (Body != null)
            {
                Body.ApplyImpulse(j);
            }
            else
            {
                linearVelocity += j * (1.0f / mass);
            }
        }

        public void SetDamping(float linearDamping, float angularDamping)
        {
            this.linearDamping = Math.Clamp(linearDamping, 0.0f, 1.0f);
            this.angularDamping = Math.Clamp(angularDamping, 0.0f, 1.0f);
        }

        #endregion

        #region World membership

        internal override void Attach(World world)
        {
            base.Attach(world);
            if (mass > 0)
            {
                Body.SetMassInertia(mass);
            }
            FinishAttach();
            if (JitterMotionType == MotionType.Kinematic && motionState != null)
            {
                // Back where its node is now, at rest: it may have moved while out of the world.
                ReadMotionState();
                linearVelocity = JVector.Zero;
                angularVelocity = JVector.Zero;
            }
            if (JitterMotionType != MotionType.Static)
            {
                Body.Velocity = linearVelocity;
                Body.AngularVelocity = angularVelocity;
            }
        }

        internal override void Detach(World world)
        {
            if (JitterMotionType != MotionType.Static)
            {
                linearVelocity = Body.Velocity;
                angularVelocity = Body.AngularVelocity;
            }
            base.Detach(world);
        }

        #endregion

        #region Stepping (called by the world)

        /// <summary>
        /// How fast any point of the body moves (for choosing the step length).
        /// </summary>
        internal float MotionSpeed
        {
            get
            {
                if (Body == null || JitterMotionType == MotionType.Static) return 0;
                return Body.Velocity.Length() + Body.AngularVelocity.Length() * CollisionShape.BoundingRadius;
            }
        }

        /// <summary>
        /// Kinematic bodies: the velocity that takes the body to its motion state's transform in timeStep.
        /// </summary>
        internal void DriveKinematic(float timeStep)
        {
            if (motionState == null || ActivationState == ActivationState.DisableSimulation) return;
            motionState.GetWorldTransform(out Matrix target);
            JitterMath.FromTransform(target, out JVector targetPosition, out JQuaternion targetOrientation);
            JitterMath.CalculateVelocity(Body.Position, Body.Orientation, targetPosition, targetOrientation, timeStep,
                out JVector velocity, out JVector spin);
            Body.Velocity = velocity;
            Body.AngularVelocity = spin;
        }

        /// <summary>
        /// Dynamic bodies: the forces gathered since the last step, given as impulses for this step; then cleared.
        /// </summary>
        internal void ApplyForces(float timeStep)
        {
            if (JitterMotionType == MotionType.Dynamic)
            {
                if (totalForce.LengthSquared() > 0)
                {
                    Body.ApplyImpulse(totalForce * timeStep);
                }
                foreach ((JVector force, JVector relativePosition) in forcesAtPoints)
                {
                    Body.ApplyImpulse(force * timeStep, Body.Position + relativePosition);
                }
            }
            totalForce = JVector.Zero;
            forcesAtPoints.Clear();
        }

        /// <summary>
        /// Bullet's damping for a step of length stepTime, in Jitter2's terms (the fraction lost each step).
        /// </summary>
        internal void SetStepDamping(float stepTime)
        {
            if (JitterMotionType != MotionType.Dynamic) return;
            Body.Damping = (Math.Clamp(linearDamping * stepTime, 0.0f, 1.0f), Math.Clamp(angularDamping * stepTime, 0.0f, 1.0f));
        }

        /// <summary>
        /// Dynamic bodies: tells the motion state where the body is now.
        /// </summary>
        internal void WriteMotionState()
        {
            if (motionState == null || JitterMotionType != MotionType.Dynamic) return;
            motionState.SetWorldTransform(JitterMath.ToTransform(Body.Position, Body.Orientation));
        }

        private void ReadMotionState()
        {
            motionState.GetWorldTransform(out Matrix transform);
            JitterMath.FromTransform(transform, out JVector p, out JQuaternion q);
            Position = p;
            Orientation = q;
        }

        #endregion
    }
}
