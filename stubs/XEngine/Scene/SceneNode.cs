// Stand-in for the Alrotec XEngine: a node of the scene graph, placed relative to its parent.
using Alrotec.XEngine.Rendering.Interfaces;
using Alrotec.XEngine.Rendering.Objects;
using Microsoft.Xna.Framework;

namespace Alrotec.XEngine.Scene
{
    public class SceneNode
    {
        #region Fields

        private SceneNode parent;
        private List<SceneNode> children = new List<SceneNode>();
        private Entity attachedEntity;
        private Vector3 position = Vector3.Zero;
        private Quaternion rotation = Quaternion.Identity;
        private Vector3 scale = Vector3.One;
        private bool visible = true;

        #endregion

        #region Properties

        public SceneNode Parent
        {
            get { return parent; }
        }

        public IList<SceneNode> Children
        {
            get { return children; }
        }

        public Entity AttachedEntity
        {
            get { return attachedEntity; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Quaternion Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// The node's transform in the world, from its parent chain (computed on access).
        /// </summary>
        public Matrix WorldMatrix
        {
            get
            {
                Matrix local = Matrix.CreateScale(scale) * Matrix.CreateFromQuaternion(rotation) * Matrix.CreateTranslation(position);
                return parent == null ? local : local * parent.WorldMatrix;
            }
        }

        #endregion

        #region Methods

        public SceneNode CreateChildSceneNode()
        {
            SceneNode child = new SceneNode();
            child.parent = this;
            children.Add(child);
            return child;
        }

        /// <summary>
        /// Attaches an entity to this node, loading it with the engine's current content manager.
        /// </summary>
        public void Attach(Entity entity)
        {
            attachedEntity = entity;
            ILoadable loadable = entity as ILoadable;
            if (loadable != null)
            {
                loadable.LoadGraphicsContent(Engine.Instance.GraphicDeviceManager.GraphicsDevice, Engine.Instance.ContentManager);
            }
        }

        public void Destroy()
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent = null;
            }
            attachedEntity = null;
        }

        #endregion
    }
}
