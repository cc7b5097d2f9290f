// Stand-in for the Alrotec XEngine: a textured square in the scene.
using Alrotec.XEngine.Rendering.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering.Objects
{
    public class TexturedQuad : Entity, ILoadable, IRenderable
    {
        #region Fields

        private string textureAsset;
        private Texture2D texture;
        private Shader shader;

        #endregion

        #region Methods

        public TexturedQuad(string textureAsset, string shaderAsset)
        {
            this.textureAsset = textureAsset;
            shader = new Shader(shaderAsset);
        }

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            texture = myLoader.Load<Texture2D>(textureAsset);
            shader.LoadGraphicsContent(myDevice, myLoader);
        }

        public void Render(Matrix worldMatrix, GraphicsDevice myDevice, bool isShadowMode)
        {
            shader.InjectParameters(worldMatrix);
            myDevice.Textures[0] = texture;
            shader.Effect.Begin();
            shader.Effect.End();
        }

        #endregion
    }
}
