// Stand-in for the Alrotec XEngine's physics manager: makes the collision objects of scene nodes
// in a XnaDevRu.Bullet world (static, dynamic or kinematic), adds and removes them, and steps
// the world once a frame unless paused. Units are the game's centimetres: gravity is 981 down.

using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Scene;
using Microsoft.Xna.Framework;
using XnaDevRu.Bullet;
using XnaDevRu.Bullet.Collision;
using XnaDevRu.Bullet.Dynamics;

namespace Alrotec.XEngine.Physics
{
    public class PhysicsManager
    {
        #region Constants

        private const float Gravity = -981.0f;

        // Where two bodies touch, the larger restitution and the larger friction count.
        private const float StaticRestitution = 0.5f;
        private const float StaticFriction = 0.3f;
        private const float KinematicRestitution = 0.5f;
        private const float KinematicFriction = 0.3f;
        private const float DynamicRestitution = 0.0f;
        private const float DynamicFriction = 0.3f;

        #endregion

        #region Fields

        private DiscreteDynamicsWorld world;
        private HashSet<CollisionObject> collisionObjects = new HashSet<CollisionObject>();
        private bool paused;

        #endregion

        #region Constructors

        public PhysicsManager()
        {
            CreatePhysicsWorld();
        }

        #endregion

        #region Properties

        public bool Paused
        {
            get { return paused; }
            set { paused = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts over with a new, empty world (objects of the old one are forgotten).
        /// </summary>
        public void CreatePhysicsWorld()
        {
            if (world != null)
            {
                world.Dispose();
            }
            collisionObjects.Clear();
            world = new DiscreteDynamicsWorld();
            world.Gravity = new Vector3(0, Gravity, 0);
        }

        /// <summary>
        /// Mass 0: a static object at the node's world transform. Otherwise a dynamic body starting
        /// there, written back to the node after each step (NormalTransform).
        /// </summary>
        public CollisionObject CreateCollisionObject(SceneNode node, float mass, CollisionShape shape, CollisionNode.TransformType type)
        {
            CollisionNode collisionNode = new CollisionNode(node, type);
            RigidBody body = new RigidBody(mass, collisionNode, shape);
            if (mass <= 0)
            {
                body.Restitution = StaticRestitution;
                body.Friction = StaticFriction;
            }
            else
            {
                body.Restitution = DynamicRestitution;
                body.Friction = DynamicFriction;
            }
            return register(body);
        }

        /// <summary>
        /// A body that follows the node's world transform each step, striking what it meets.
        /// </summary>
        public CollisionObject CreateKinematicObject(SceneNode node, float mass, CollisionShape shape)
        {
            CollisionNode collisionNode = new CollisionNode(node, CollisionNode.TransformType.Deferred);
            RigidBody body = new RigidBody(mass, collisionNode, shape);
            body.CollisionFlags = CollisionFlags.KinematicObject;
            body.ActivationState = ActivationState.DisableDeactivation;
            body.Restitution = KinematicRestitution;
            body.Friction = KinematicFriction;
            return register(body);
        }

        /// <summary>
        /// A box of the given full size (the model's unit box scaled).
        /// </summary>
        public BoxShape CreateShapeFromModel(Entity entity, Vector3 scale)
        {
            return new BoxShape(scale * 0.5f);
        }

        public void AddCollisionObject(CollisionObject collisionObject)
        {
            if (collisionObject == null || !collisionObjects.Contains(collisionObject)) return;
            world.AddRigidBody(RigidBody.Upcast(collisionObject));
        }

        public void RemoveCollisionObject(CollisionObject collisionObject)
        {
            if (collisionObject == null || !collisionObjects.Contains(collisionObject)) return;
            world.RemoveRigidBody(RigidBody.Upcast(collisionObject));
        }

        /// <summary>
        /// Removes the object for good (null and unknown objects are ignored).
        /// </summary>
        public void DestroyObject(CollisionObject collisionObject)
        {
            if (collisionObject == null || !collisionObjects.Contains(collisionObject)) return;
            world.RemoveRigidBody(RigidBody.Upcast(collisionObject));
            collisionObjects.Remove(collisionObject);
        }

        /// <summary>
        /// Steps the world by the frame's time, unless paused.
        /// </summary>
        public void Update(float elapsedTime)
        {
            if (paused) return;
            world.StepSimulation(elapsedTime);
        }

        #endregion

        #region Private methods

        private CollisionObject register(RigidBody body)
        {
            collisionObjects.Add(body);
            world.AddRigidBody(body);
            return body;
        }

        #endregion
    }
}
