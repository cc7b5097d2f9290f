using System;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Scene;
using Alrotec.XtremeTableSoccer.Custom.Entities;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering;
using Microsoft.Xna.Framework;
using XnaDevRu.Bullet;
using XnaDevRu.Bullet.Dynamics;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XtremeTableSoccer.Logic.StickAnimations;

namespace Alrotec.XtremeTableSoccer.Logic
{
    /// <summary>
    /// Represents a stick with attached men in it for playing the game.
    /// </summary>
    public class Stick : LogicNode
    {

        #region Private members.

        /// <summary>
        /// Amount of men in the stick.
        /// </summary>
        int men;

        /// <summary>
        /// Space width between men in this stick.
        /// </summary>
        float amplitude;

        /// <summary>
        /// Distance between the stick and its side cristal.
        /// </summary>
        float position;

        /// <summary>
        /// Distance allowed to be serched by this stick.
        /// </summary>
        float displacementAllowed;

        /// <summary>
        /// Scene node where this stick is related.
        /// </summary>
        SceneNode stickNode;

        /// <summary>
        /// Scene node for adjusting the model size.
        /// </summary>
        SceneNode stickAdjustNode;

        /// <summary>
        /// Entity to draw in scene.
        /// </summary>
        StickMesh stickMesh;

        /// <summary>
        /// Physics element to collide with.
        /// </summary>
        CollisionObject stickCollision;

        /// <summary>
        /// Stick mass.
        /// </summary>
        float stickMass;

        /// <summary>
        /// Stick rigid body for physics movement.
        /// </summary>
        RigidBody stickBody;

        /// <summary>
        /// Set of men in the stick.
        /// </summary>
        Man[] menList;

        /// <summary>
        /// Side where the men are facing.
        /// </summary>
        Side sideObject;

        /// <summary>
        /// Turning value in degrees for this stick.
        /// </summary>
        float turning;

        /// <summary>
        /// Displacement value for this stick.
        /// </summary>
        float displacement;

        /// <summary>
        /// Manage animations propetires of this stick.
        /// </summary>
        AnimationPool animationPool;

        /// <summary>
        /// Stabilize speeed i shaking.
        /// </summary>
        float stabilyzeSpeed = 25f;

        /// <summary>
        /// Allow disable stick.
        /// </summary>
        bool selected;

        /// <summary>
        /// Physics enabled for optimization.
        /// </summary>
        bool physicsEnabled = true;

        /// <summary>
        /// Index the stick.
        /// </summary>
        int stickIndex;

        /// <summary>
        /// Check if physics where created already.
        /// </summary>
        bool physicsCreated;


        #endregion

        #region Overrided methods

        /// <summary>
        /// The men count must be read here before OnInitialize runs, because OnInitialize sizes
        /// menList from it.
        /// </summary>
        protected override void OnParse(System.Xml.XmlDocument xdoc)
        {
            base.OnParse(xdoc);
            men = parseIntParameter(xdoc, "stick", "men");
            amplitude = parseFloatParameter(xdoc, "stick", "amplitude");
            position = parseFloatParameter(xdoc, "stick", "position");
            displacementAllowed = parseFloatParameter(xdoc, "stick", "displacement");
            stickMass = parseFloatParameter(xdoc, "stick", "mass");
        }

        #endregion

        #region Customs members

        /// <summary>
        /// Gets the animation pool to use.
        /// </summary>
        public AnimationPool AnimationPool
        {
            get { return animationPool; }
        }

        /// <summary>
        /// Gets or sets the turning value.
        /// Must be overrided to rewrite the X rotation.
        /// </summary>
        public float Turning
        {
            get { return turning; }
            set { turning = value; }
        }

        /// <summary>
        /// Gets or serts the displacement value.
        /// Must be overrided to rewrite de Y movement.
        /// </summary>
        public float Displacement
        {
            get { return displacement; }
            set
            {
                displacement = value;
                // Clamped to [-1, 1]. OnUpdate scales it by displacementAllowed, so 0.5 with an
                // allowed distance of 6 puts the stick at X = 3.
                if (displacement < -1f) displacement = -1f;
                if (displacement > 1) displacement = 1;
            }
        }

        /// <summary>
        /// Gets or sets the state of active or inactive for this stick.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                // menList is created in OnInitialize, so setting Selected before initialization
                // hits a null array.
                foreach (Man manNode in menList)
                {
                    manNode.Selected = value;
                }

            }
        }

        /// <summary>
        /// Gets the side where this stick is defending.
        /// </summary>
        public Side Side
        {
            get { return sideObject; }
        }

        /// <summary>
        /// Gets the absolute Z position for this stick,
        /// </summary>
        public float AbsoluteZPos
        {
            get { return stickNode.WorldMatrix.Translation.Z; }
        }

        /// <summary>
        /// Returns the index for this stick.
        /// </summary>
        public int StickIndex
        {
            get { return stickIndex; }
        }

        /// <summary>
        /// Gets the distance between side and stick.
        /// </summary>
        public float Position
        {
            get { return position; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new logic stick instance.
        /// </summary>
        /// <param name="ownerSide">Side where this stick is defending.</param>
        public Stick(Side ownerSide, int Index)
        {
            sideObject = ownerSide;
            this.UpdateRequired = true;
            animationPool = new AnimationPool(this);
            this.stickIndex = Index;
        }

        #endregion

        #region Overrided methods

        protected override void OnInitialize()
        {
            stickNode = sideObject.Node.CreateChildSceneNode();
            stickMesh = new StickMesh();
            stickAdjustNode = stickNode.CreateChildSceneNode();
            stickAdjustNode.Scale = new Vector3(1.2f, 1.0f, 1.0f);
            stickAdjustNode.Attach(stickMesh);
            
            // With one man the position stays 0, which avoids dividing by men - 1 = 0.
            menList = new Man[men];
            
            for (int i = 0; i < men; i++)
            {
                float menPosition = 0; 
                if (men> 1 )
                {
                    // Spreads the men evenly across amplitude, centred on the stick. With 3 men
                    // and amplitude 10 the positions are -5, 0 and 5.
                    menPosition = (amplitude / (men - 1)) * i - amplitude / 2;
                }
                menList[i] = new Man(this.stickNode, this, menPosition , sideObject.ShirtTextureAsset);
                
                // Each man is registered under the stick name followed by its index, so a stick
                // named S gets S0, S1 and so on.
                Alrotec.XEngine.Engine.Instance.LogicManager.RegisterLogicObject(menList[i], "Content\\Logic\\Man", this ,this.Name + i.ToString());
                menList[i].SelectedColor = sideObject.SelectedStickColor;

            }
            stickNode.Position = new Vector3(0, 0, position);

            UpdateRequired = true;
        }

        public override void OnDestroy()
        {
            for (int i = 0; i < menList.Length; i++)
            {
                Alrotec.XEngine.Engine.Instance.LogicManager.DestroyLogicNode(menList[i]);
            }
            DestroyPhysics();
            stickAdjustNode.Destroy();
            stickNode.Destroy();
            animationPool = null;
            stickMesh = null;
            stickCollision = null;
            stickBody = null;
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            // Physics is built lazily on the first update, after the scene nodes exist.
            if (!physicsCreated)
            {
                CreatePhysics();
            }
            Ball gameBall = (Ball)Engine.Instance.LogicManager.GetLogicObject("Ball");
            // With no logic object named "Ball", the stick and its men stay out of the physics
            // world.
            if (gameBall == null) disablePhysics();
            else
            {

                float distance = 0;
                // The stick position is measured from its own side, so the sign flips for the
                // visitor. Physics is active only while the ball is within 5 units of the stick
                // along Z.
                if (sideObject.IsVisitor)
                {
                    distance = gameBall.Position.Z + this.position;
                }
                else
                {
                    distance = gameBall.Position.Z - this.position;
                }

                if (Math.Abs(distance) < 5)
                {
                    enablePhysics(gameBall);
                }
                else disablePhysics();

            }
            // The animation runs before the node transform is written, so any Turning or
            // Displacement it changes appears this frame.
            if (animationPool.CurrentAnimation != null)
            {
                animationPool.CurrentAnimation.Update(elapsedTime);
            }
            stickNode.Position = new Vector3(this.displacementAllowed * this.displacement, 0f, position);
            stickNode.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitX, MathHelper.ToRadians( turning));
            // Unselected sticks drift back toward upright.
            if (!this.selected)
            {
                doStabilizeStick(elapsedTime);
            }

        }

        #endregion


        #region Private members

        private void disablePhysics()
        {
            // The physicsEnabled flag guards against removing the collision object twice. The men
            // are told to disable on every call. stickCollision must already exist, which
            // CreatePhysics ensures.
            if (physicsEnabled)
            {
                stickCollision.ActivationState = ActivationState.DisableSimulation;
                Alrotec.XEngine.Engine.Instance.PhysicsManager.RemoveCollisionObject(stickCollision);
                physicsEnabled = false;
            }
            for (int i = 0; i < this.men; i++)
            {
                menList[i].DisablePhysics();
            }
        }

        private void enablePhysics(Ball ball)
        {
            // The flag guards against adding the collision object twice. The men check the ball on
            // every call.
            if (!physicsEnabled)
            {
                stickCollision.ActivationState = ActivationState.ActiveTag;
                Alrotec.XEngine.Engine.Instance.PhysicsManager.AddCollisionObject(stickCollision);
                physicsEnabled = true;
            }
            for (int i = 0; i < this.men; i++)
            {
                menList[i].CheckPhysics(ball);
            }
        }

        #region Physics

        /// <summary>
        /// Creates the physics needed for this stick.
        /// </summary>
        private void CreatePhysics()
        {
            physicsCreated = true;
            // The scene is updated first so that stickNode's world transform includes the position
            // set in OnInitialize when the kinematic object is built from it.
            Alrotec.XEngine.Engine.Instance.SceneManager.Update();
            // Bullet box shapes take half extents, so this box is 80 long on X and 1 thick.
            BoxShape shape = new BoxShape(new Vector3(40f, 0.5f, 0.5f));
            stickCollision = Alrotec.XEngine.Engine.Instance.PhysicsManager.CreateKinematicObject(stickNode, stickMass, shape);
            stickBody = RigidBody.Upcast(stickCollision);
            for (int i = 0; i < men; i++)
            {
                menList[i].CreatePhysics();
            }

            // physicsEnabled starts true, so this call really removes the new object. OnUpdate
            // adds it back once the ball comes near.
            disablePhysics();
        }

        /// <summary>
        /// Destroy the physics related to this node.
        /// </summary>
        private void DestroyPhysics()
        {
            if (physicsCreated)
            {
                physicsCreated = false;
                // The object is put back into the physics world before DestroyObject, so
                // destruction always starts from the registered state.
                if (!physicsEnabled)
                {
                    stickCollision.ActivationState = ActivationState.ActiveTag;
                    Alrotec.XEngine.Engine.Instance.PhysicsManager.AddCollisionObject(stickCollision);
                    physicsEnabled = true;
                }
                Alrotec.XEngine.Engine.Instance.PhysicsManager.DestroyObject(stickCollision);
                stickCollision = null;
                for (int i = 0; i < men; i++)
                {
                    menList[i].DestroyPhysics();
                }
            }

        }
        #endregion


        /// <summary>
        /// Finds a men which its close to a given ball.
        /// </summary>
        /// <param name="ball">Ball to check</param>
        /// <returns>A position of a men in the stick or null if cannont find on.</returns>
        public Man FindNearMan(Ball ball)
        {
            // When several men are near, the last one in menList is returned.
            Man foundMan = null;
            foreach (Man man in menList)
            {
                if (man.IsBallNear(ball))
                {
                    foundMan = man;
                }
            }
            return foundMan;
        }

        /// <summary>
        /// Finds the nearest men to the ball and returns its position and the distance between them.
        /// </summary>
        /// <param name="ball">Ball to search.</param>
        /// <param name="distance">Distance found for this man.</param>
        /// <returns></returns>
        public void FindNearestMan(Ball ball, out Man manClose , out Vector3 distance)
        {
            manClose = null;
            float distanceMin = float.MaxValue;
            distance = Vector3.Zero;
            foreach (Man man in menList)
            {
                Vector3 ballDistance = man.GetBallDistance(ball);
                // Only the X offset is compared. Ties keep the earlier man. With no men, manClose
                // stays null and distance stays zero.
                float currentDist = Math.Abs(ballDistance.X);
                if (currentDist < distanceMin)
                {
                    distanceMin = currentDist;
                    distance = ballDistance;
                    manClose = man;
                }
            }
        }

        /// <summary>
        /// Launches the stick small kick animation.
        /// </summary>
        public void doSmallKickAnimation()
        {
            animationPool.SmallKickAnimation.Activate();
        }

        /// <summary>
        /// Launches the stick small kick animation.
        /// </summary>
        public void doBigKickAnimation()
        {
            animationPool.BigKickAnimation.Activate();
        }


        /// <summary>
        /// Indicates shaking as the stick is trying to recover its posiiton.
        /// </summary>
        /// <param name="elapsedTime">Time since last update.</param>
        public void doStabilizeStick(float elapsedTime)
        {
            // Turning moves toward 0 at stabilyzeSpeed degrees per second without overshooting.
            // For example, 10 with elapsedTime 0.1 becomes 7.5.
            if (this.Turning > 0)
            {
                Turning = Math.Max(0, Turning - stabilyzeSpeed * elapsedTime);
            }
            if (this.Turning < 0)
            {
                Turning = Math.Min(0, Turning + stabilyzeSpeed * elapsedTime);
            }

        }


        #endregion

    }
}
