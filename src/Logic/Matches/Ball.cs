/*
 * Holds the game ball: a scene node carrying a BallMesh, a Bullet rigid body and a looping rolling
 * sound. OnInitialize creates the node, Load loads the mesh, and CreatePhysics builds the sphere
 * body on that node, so the node must exist before physics is created. Each OnUpdate measures
 * speed from the node's movement since the last frame. While the ball is below floor height it
 * also pulls the ball toward the board centre and maps that speed to the sound's BallSpeed
 * variable. OnDestroy releases the physics object and the sound before destroying the node.
 */
using System;
using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Physics;
using XnaDevRu.Bullet;
using Microsoft.Xna.Framework;
using System.Xml;
using Alrotec.XtremeTableSoccer.Custom.Entities;
using Microsoft.Xna.Framework.Graphics;
using XnaDevRu.Bullet.Dynamics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Alrotec.XtremeTableSoccer.Logic
{
    //LOGIC : Actor
    //CE : Ball
    //Description:
    //Gestiona la bola del juego
    public class Ball : LogicNode  
    {
        #region Members
        /// <summary>
        /// Speeds above this map to the full BallSpeed value of 1 on the rolling sound.
        /// </summary>
        private const float MAX_ROLLING_SOUND_SPEED = 150f;

        private BallMesh ballMesh;
        private XEngine.Scene.SceneNode ballSceneNode;
        private Vector3 lastPosition = Vector3.Zero;
        private Vector3 floorCurvatureSimulation = new Vector3(0, 0, 100);
        private CollisionObject ballCollision;
        private RigidBody ballBody;
        private float centerAttractionForce = 2f;
        private float ballMass = 5f;
        /// <summary>
        /// A Y position below this counts as on the floor for IsOnFloor.
        /// </summary>
        private float floorHeight = 69;

        private Cue rollingCue;
        private float ballSpeed;
        #endregion

        #region parse
        //Parseo de lo que vino del exterior
        protected override void OnParse(XmlDocument xdoc)
        {
            base.OnParse(xdoc);
        }
        #endregion
        #region Properties
        public Vector3 Position 
        {
            get{return ballSceneNode.Position;}
            set{ballSceneNode.Position = value;}
        }
        public RigidBody RigidBody
        {
            get { return ballBody; }
        }

        public XEngine.Scene.SceneNode Node 
        {
            get { return ballSceneNode; }
        }

        public bool IsOnFloor
        {
            get { return ballSceneNode.Position.Y < floorHeight; }
        }

        public float BallSpeed
        {
            get { return ballSpeed; }
        }
        #endregion
        #region Abstract Method Implementation

        protected override void OnInitialize()
        {
            ballMesh = new BallMesh();
            this.ballSceneNode = Engine.Instance.SceneManager.RootNode.CreateChildSceneNode();
            ballSceneNode.Attach(ballMesh);
            ballSceneNode.Position = new Vector3(0,100,0);          
            ballSceneNode.Scale = new Vector3(1.25f, 1.25f, 1.25f);
            
            UpdateRequired = true;
        }

        public void Load(GraphicsDevice device, ContentManager content)
        {
            ballMesh.LoadGraphicsContent(device,content);            
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            
            if(rollingCue == null){
                // The cue is fetched on the first update, and this cast needs the parent logic
                // node to be a Match.
                rollingCue = ((Match)this.parentLogicNode).AudioPackage.GetCue("rollingball");
                rollingCue.Play();
            }


            Vector3 displacement = ballSceneNode.Position - lastPosition;
            // Speed is the distance the scene node moved since the previous update divided by
            // elapsed time, not the rigid body's velocity; the first update measures from
            // Vector3.Zero.
            ballSpeed = Math.Abs(displacement.Length()) / elapsedTime;
            lastPosition = ballSceneNode.Position;

            if (ballBody != null)
            {
                 {
               
                    // The centre pull and the speed-based sound only apply below floor height;
                    // above it the sound variable is set to 0.
                    if (IsOnFloor)
                    {
                        
                        //Aplicamos una fuerza de gravedad que atraiga la bola hacia el centro del tablero
                        Vector3 centerAttractionForceVector = new Vector3(ballSceneNode.Position.X * -1 * centerAttractionForce, 0, ballSceneNode.Position.Z * -1 * centerAttractionForce);
                        this.ballBody.ApplyForce(centerAttractionForceVector, Vector3.Zero);

                        //Update Sound
                        if (ballSpeed > MAX_ROLLING_SOUND_SPEED)
                            rollingCue.SetVariable("BallSpeed", 1);
                        else
                            rollingCue.SetVariable("BallSpeed", ballSpeed / MAX_ROLLING_SOUND_SPEED);
                    }
                    else
                    {
                        rollingCue.SetVariable("BallSpeed", 0);
                    } 
                }
            }
        }
        #endregion
        #region Physics

        public void CreatePhysics() 
        {
            Engine.Instance.SceneManager.Update();

            SphereShape ballShape = new SphereShape(1.65f);
                ballCollision = Engine.Instance.PhysicsManager.CreateCollisionObject(this.ballSceneNode, this.ballMass,ballShape,CollisionNode.TransformType.NormalTransform);
            this.ballBody = RigidBody.Upcast(this.ballCollision);
            // The body never deactivates, so it stays simulated even when it is almost still.
            this.ballBody.ActivationState = ActivationState.DisableDeactivation;
            // Bullet's SetDamping takes linear damping first, then angular: straight-line movement
            // is barely damped, while rotation is damped at 0.9.
            this.ballBody.SetDamping(.0000000001F, 0.9f);
        }
        #endregion

        /// <summary>
        /// Failures while releasing physics or sound are only logged, and the scene node is
        /// destroyed either way.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                Engine.Instance.PhysicsManager.DestroyObject(ballCollision);
                ballCollision = null;
                ballBody = null;

                rollingCue.Stop(AudioStopOptions.AsAuthored);
                rollingCue.Dispose();
            }
            catch (Exception) 
            {
                Engine.Instance.DebugWriter.WriteLine("EXCEPTION: Ball.OnDestroy()");
            }
            
            this.ballSceneNode.Destroy();

            
        }
    }

}
