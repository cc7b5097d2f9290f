// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// the dynamics world, a Jitter2 World. Each StepSimulation drives kinematic bodies to their
// motion states, turns the gathered forces into impulses, steps Jitter2 in as many short
// steps as keep every body from moving more than MaxStepTravel per step (so that nothing
// passes through thin walls; Jitter2's speculative CCD would cancel restitution), then tells
// the dynamic bodies' motion states where they are.

using Jitter2;
using Jitter2.Collision;
using Jitter2.Collision.Shapes;
using Jitter2.Dynamics;
using Microsoft.Xna.Framework;
using XnaDevRu.Bullet.LinearMath;

namespace XnaDevRu.Bullet.Dynamics
{
    public class DiscreteDynamicsWorld : IDisposable
    {
        #region Constants

        /// <summary>
        /// The farthest any point of a body may move in one Jitter2 step.
        /// </summary>
        private const float MaxStepTravel = 0.25f;

        /// <summary>
        /// The longest Jitter2 step.
        /// </summary>
        private const float MaxStepTime = 1.0f / 60.0f;

        /// <summary>
        /// The most Jitter2 steps in one StepSimulation.
        /// </summary>
        private const int MaxSteps = 200;

        #endregion

        #region Fields

        private World world;
        private List<RigidBody> bodies = new List<RigidBody>();

        #endregion

        #region Constructors

        public DiscreteDynamicsWorld()
        {
            world = new World();
            world.SubstepCount = 1;
            world.BroadPhaseFilter = new DynamicPairsFilter();
        }

        #endregion

        #region Properties

        public Vector3 Gravity
        {
            get { return JitterMath.ToXna(world.Gravity); }
            set { world.Gravity = JitterMath.ToJitter(value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a body to the world (a body already in it is left as it is).
        /// </summary>
        public void AddRigidBody(RigidBody body)
        {
            if (body == null || bodies.Contains(body)) return;
            body.Attach(world);
            bodies.Add(body);
        }

        /// <summary>
        /// Takes a body out of the world, keeping its state (a body not in it is ignored).
        /// </summary>
        public void RemoveRigidBody(RigidBody body)
        {
            if (body == null || !bodies.Remove(body)) return;
            body.Detach(world);
        }

        public void StepSimulation(float timeStep)
        {
            if (timeStep <= 0) return;

            foreach (RigidBody body in bodies)
            {
                if (body.IsKinematicObject) body.DriveKinematic(timeStep);
                body.ApplyForces(timeStep);
            }

            float maxSpeed = 0;
            foreach (RigidBody body in bodies)
            {
                maxSpeed = Math.Max(maxSpeed, body.MotionSpeed);
            }
            // Falling bodies gain speed during the step.
            maxSpeed += world.Gravity.Length() * timeStep;
            int steps = (int)MathF.Ceiling(Math.Max(timeStep / MaxStepTime, maxSpeed * timeStep / MaxStepTravel));
            steps = Math.Clamp(steps, 1, MaxSteps);
            float stepTime = timeStep / steps;

            foreach (RigidBody body in bodies)
            {
                body.SetStepDamping(stepTime);
            }
            for (int i = 0; i < steps; i++)
            {
                world.Step(stepTime, false);
            }

            foreach (RigidBody body in bodies)
            {
                body.WriteMotionState();
            }
        }

        /// <summary>
        /// Takes every body out and frees the Jitter2 world.
        /// </summary>
        public void Dispose()
        {
            foreach (RigidBody body in bodies)
            {
                body.Detach(world);
            }
            bodies.Clear();
            world.Dispose();
        }

        #endregion

        #region Broad phase filter

        /// <summary>
        /// Only pairs with a dynamic body can collide (static and kinematic bodies pass through each other).
        /// </summary>
        private class DynamicPairsFilter : IBroadPhaseFilter
        {
            public bool Filter(IDynamicTreeProxy proxyA, IDynamicTreeProxy proxyB)
            {
                return isDynamic(proxyA) || isDynamic(proxyB);
            }

            private static bool isDynamic(IDynamicTreeProxy proxy)
            {
                RigidBodyShape shape = proxy as RigidBodyShape;
                return shape != null && shape.RigidBody != null && shape.RigidBody.MotionType == MotionType.Dynamic;
            }
        }

        #endregion
    }
}
