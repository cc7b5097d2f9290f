using System;
using System.Xml;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XnaDevRu.Bullet;
using XnaDevRu.Bullet.Dynamics;

using Alrotec.XtremeTableSoccer.Custom.Entities;

using Alrotec.XEngine;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Scene;

using Alrotec.XtremeTableSoccer.Logic;

namespace Alrotec.XtremeTableSoccer.Logic
{
    /// <summary>
    /// One player figure on a stick. Its nodes hang under the stick node, and its kinematic body is
    /// added to or removed from the physics world depending on how close the ball is.
    /// </summary>
    public class Man: LogicNode
    {
        #region Variables de clase
        private Stick parentStick;
        
        //Nodes
        private SceneNode stickNode;
        private SceneNode manNode;
        private SceneNode manModelNode;
        private SceneNode manPhysicsNode;

        //Entities
        private ManMesh manMesh;
        //Collison
        CollisionObject manCollision;
        RigidBody manBody;        
        #endregion
        #region Atributos privados
        //El atributo manPosition calcula la posición del hombre en el stick
        float manPositionInStick;
        string shirtTextureAsset;
        bool physicsEnabled = true;

        bool isBallNear = false;
        #endregion
        #region Atributos de parsing
        float manMass;
        float ballProximity;
        #endregion
        #region Constructores


        public Man(SceneNode stickNode,Stick parentStick, float manPositionInStick, String shirtTextureAsset)
        {
            this.stickNode = stickNode;
            this.parentStick = parentStick;
            this.manPositionInStick = manPositionInStick;
            this.shirtTextureAsset = shirtTextureAsset;
        }
        #endregion
        #region Parseo/Init/Finalizacion
        /// <summary>
        /// Este método realiza el Parseo extraordinario para este objeto, 
        /// pues se añaden cosas que no aparecían en el xml
        /// Para poder tocar el XmlDocument, este se creo virtual en Logic Object
        /// </summary>
        protected override void OnParse(XmlDocument xdoc)
        {
            // Empezamos por cargar el documento.          
            base.OnParse(xdoc);

            manMass = parseFloatParameter(xdoc, "man", "mass");
            ballProximity = parseFloatParameter(xdoc, "man", "ballproximity");
        }
        /// <summary>
        /// tenemos todos los elementos de gráficos y físicas inicializados
        /// procedemos a configurar el parseo extraordinario así como la instanciación
        /// del objeto físico propiamente dicho.
        /// 
        /// Antes tenemos que inicializar la escena gráficamente primero, dado que acá se 
        /// añade a su padre
        /// </summary>
        protected override void OnInitialize()
        {
            
            // stickNode must already exist. As a child node, the man moves with the stick.
            manNode = stickNode.CreateChildSceneNode();//La ubicación relativa del nodo esta anidado en la posicion del nodo del Stick
            manPhysicsNode = manNode.CreateChildSceneNode();
            // The physics body sits 1 unit below the man's origin.
            manPhysicsNode.Position = new Vector3(0,-1f,0);
            // Only home-side physics nodes are turned 180° about Up. The model node is always
            // turned.
            if (!parentStick.Side.IsVisitor)
            {
                manPhysicsNode.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, (float)Math.PI);
            }

            manModelNode = manNode.CreateChildSceneNode();
            manModelNode.Rotation = Quaternion.CreateFromAxisAngle(Vector3.Up, (float)Math.PI);

            //Ubicación del Node en relacion a sus padres
            manNode.Position = new Vector3(manPositionInStick,0,0);
            //Inicialización de las entidades            
            manMesh = new ManMesh(shirtTextureAsset);
            manModelNode.Attach(manMesh);
        }
        #endregion
        #region Operaciones graficas y de actualizacion
        #region Finalizacion/Destruccion
        public override void OnDestroy()
        {
            // Re-adds a disabled body to the physics world, so DestroyObject always receives an
            // object that is in the world.
            EnablePhysics();
            DestroyPhysics();


            if (manModelNode != null) manModelNode.Destroy();
            if (manPhysicsNode != null) manPhysicsNode.Destroy();
            if (manNode != null) manNode.Destroy();

            manMesh = null;
            manCollision = null;
            manBody = null;

            manModelNode=null;
            manNode = null;
            manPhysicsNode = null;
           
        }
        #endregion
                
        public void CreatePhysics()
        {
            // Bullet boxes take half-extents, so the collision box is 3 x 7 x 2.
            BoxShape boxShape = new BoxShape(new Vector3(1.5f,3.5f,1f));
            // Call after OnInitialize and OnParse, since it needs manPhysicsNode and manMass.
            manCollision = Engine.Instance.PhysicsManager.CreateKinematicObject(manPhysicsNode, manMass, boxShape);
            manBody = RigidBody.Upcast(manCollision);
        }
        public void DestroyPhysics()
        {
            Engine.Instance.PhysicsManager.DestroyObject(manCollision);
        }

        public void DisablePhysics()
        {
            // physicsEnabled starts true. The flag keeps the body from being removed or added
            // twice.
            if (physicsEnabled)
            {
                manCollision.ActivationState = ActivationState.DisableSimulation;
                Engine.Instance.PhysicsManager.RemoveCollisionObject(manCollision);
                physicsEnabled = false;
            }
        }

        public void EnablePhysics()
        {
            if (!physicsEnabled)
            {
                Engine.Instance.PhysicsManager.AddCollisionObject(manCollision);
                // Keeps the kinematic body awake so it keeps following the stick.
                manCollision.ActivationState = ActivationState.DisableDeactivation;
                physicsEnabled = true;
            }
        }

        public void CheckPhysics(Ball ball)
        {
            float ballZ = ball.Position.Z;
            float ballX = ball.Position.X;
            float distZ, distX;
            
            distZ = Math.Abs(manNode.WorldMatrix.Translation.Z - ballZ);
            distX = Math.Abs(manNode.WorldMatrix.Translation.X - ballX);

            // Uses a fixed 5-unit window on X and Z, separate from ballProximity. Height is
            // ignored.
            if (distZ < 5 && distX <5)
            {
                EnablePhysics();
            }
            else
            {
                DisablePhysics();
            }
        }

        public bool IsBallNear(Ball ball)
        {
            float ballZ = ball.Position.Z;
            float ballX = ball.Position.X;
            float distZ, distX;

            distZ = Math.Abs(manNode.WorldMatrix.Translation.Z - ballZ);
            distX = Math.Abs(manNode.WorldMatrix.Translation.X - ballX);
            // Stores the result in isBallNear as well as returning it. ballProximity comes from
            // the "man" element parsed in OnParse.
            isBallNear = distZ < this.ballProximity && distX < this.ballProximity;
            return isBallNear;            
        }
        public Vector3 GetBallDistance(Ball ball)
        {
            // Points from the man to the ball, in world coordinates.
            return ball.Position - manNode.WorldMatrix.Translation;
        }
        #region Propiedades
        /// <summary>
        /// Obtiene o setea el color del man cuando es seleccionado o no
        /// </summary>
        public Vector4 SelectedColor
        {
            get{return manMesh.SelectedColor;}
            set{manMesh.SelectedColor = value;}
        }
        /// <summary>
        /// Devuelve TRUE si el man esta seleccionado
        /// </summary>
        public bool Selected
        {
            get { return manMesh.IsSelected; }
            set { manMesh.IsSelected = value; }
        }
        /// <summary>
        /// El node de la escena gráfica en el que colocar el hombre
        /// Este para parentizar el movimiento del stick
        /// </summary>
        public SceneNode SceneNode
        {
            get
            {
                return manNode;
            }
        }
        /// <summary>
        /// Una referencia al padre para calcular la posición en el mundo.
        /// </summary>
        public Stick Stick
        {
            get
            {
                return parentStick;
            }
        }
        #endregion
        #endregion
    }
}
