// Stand-in for the Alrotec XEngine: a model drawn with one shader.
using Alrotec.XEngine.Rendering.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering.Objects
{
    public class CustomShaderMesh : Entity, ILoadable, IRenderable
    {
        #region Fields

        private string modelAsset;
        private Model model;
        private Shader shader;

        #endregion

        #region Methods

        public CustomShaderMesh(string modelAsset, string shaderAsset)
        {
            this.modelAsset = modelAsset;
            shader = new Shader(shaderAsset);
        }

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            model = myLoader.Load<Model>(modelAsset);
            shader.LoadGraphicsContent(myDevice, myLoader);
        }

        public void Render(Matrix worldMatrix, GraphicsDevice myDevice, bool isShadowMode)
        {
            shader.InjectParameters(worldMatrix);
            shader.Effect.Begin();
            foreach (ModelMesh mesh in model.Meshes)
                myDevice.Indices = mesh.IndexBuffer;
            shader.Effect.End();
        }

        #endregion
    }
}
