// Stand-in for the Alrotec XEngine: a control that draws a texture through a shader.
using Alrotec.XEngine.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Screen.Controls
{
    public class TexturedTile : ScreenControl
    {
        #region Fields

        private string textureAsset;
        private Texture2D texture;
        private float alphaFactor = 1;
        protected Shader shader;

        #endregion

        #region Events

        public event Shader.ShaderParameterMethod OnSetShaderParameters;

        #endregion

        #region Properties

        public float AlphaFactor
        {
            get { return alphaFactor; }
            set { alphaFactor = value; }
        }

        #endregion

        #region Methods

        public TexturedTile(string textureAsset, string shaderAsset)
        {
            this.textureAsset = textureAsset;
            shader = new Shader(shaderAsset);
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            texture = myLoader.Load<Texture2D>(textureAsset);
            shader.LoadGraphicsContent(myDevice, myLoader);
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            shader.Effect.Begin();
            DrawSpriteUtil(spriteBatch, texture);
            shader.Effect.End();
        }

        /// <summary>
        /// Sets the shader's parameters and draws the texture over the control, faded by its alpha factor.
        /// </summary>
        protected void DrawSpriteUtil(SpriteBatch spriteBatch, Texture2D texture)
        {
            if (shader.Effect.Parameters["AlphaFactor"] != null)
                shader.Effect.Parameters["AlphaFactor"].SetValue(alphaFactor);
            if (OnSetShaderParameters != null)
                OnSetShaderParameters(shader.Effect);
            byte alpha = (byte)Math.Round(Math.Clamp(alphaFactor, 0f, 1f) * 255);
            spriteBatch.Draw(texture, Rect, null, new Color(255, 255, 255, alpha), 0, Vector2.Zero, SpriteEffects.None, LayerDepth);
        }

        #endregion
    }
}
