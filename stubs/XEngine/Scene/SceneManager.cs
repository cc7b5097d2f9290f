// Stand-in for the Alrotec XEngine: the scene graph and its lights.
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Rendering.Interfaces;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Scene
{
    public class SceneManager
    {
        #region Fields

        private SceneNode rootNode = new SceneNode();

        #endregion

        #region Properties

        public SceneNode RootNode
        {
            get { return rootNode; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Brings the scene up to date. World matrices are computed on access, so nothing is left to do.
        /// </summary>
        public void Update()
        {
        }

        public Light CreateLight(string name, bool castsShadows)
        {
            return new Light();
        }

        /// <summary>
        /// Renders every visible renderable entity of the scene.
        /// </summary>
        internal void Render(GraphicsDevice device)
        {
            render(rootNode, device);
        }

        private void render(SceneNode node, GraphicsDevice device)
        {
            if (!node.Visible)
                return;
            IRenderable renderable = node.AttachedEntity as IRenderable;
            if (renderable != null)
                renderable.Render(node.WorldMatrix, device, false);
            foreach (SceneNode child in node.Children.ToList())
                render(child, device);
        }

        /// <summary>
        /// Writes an "entity" line for each visible node's entity.
        /// </summary>
        internal void Show(TextWriter writer)
        {
            show(rootNode, writer);
        }

        private void show(SceneNode node, TextWriter writer)
        {
            if (!node.Visible)
                return;
            if (node.AttachedEntity != null)
            {
                Microsoft.Xna.Framework.Vector3 p = node.WorldMatrix.Translation;
                writer.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "entity {0} {1:0.00} {2:0.00} {3:0.00}", node.AttachedEntity.GetType().Name, p.X, p.Y, p.Z));
            }
            foreach (SceneNode child in node.Children)
                show(child, writer);
        }

        #endregion
    }
}
