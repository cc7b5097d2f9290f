// Stand-in for the Alrotec XEngine: a full-screen effect applied to the rendered scene.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering
{
    public abstract class PostProcessor
    {
        #region Fields

        private string effectAsset;
        protected Effect shaderEffect;
        protected RenderTarget2D renderTarget;

        #endregion

        #region Methods

        public PostProcessor(string effectAsset)
        {
            this.effectAsset = effectAsset;
        }

        public virtual void LoadGraphicsContent(GraphicsDevice device, ContentManager loader)
        {
            shaderEffect = loader.Load<Effect>(effectAsset);
            renderTarget = new RenderTarget2D(device, device.Viewport.Width, device.Viewport.Height, 1, device.DisplayMode.Format);
        }

        protected abstract void drawOnPreviousProcessor(GraphicsDevice device, PostProcessor previousProcessor);

        public virtual void Destroy()
        {
            renderTarget = null;
        }

        protected void resolveRenderTarget(GraphicsDevice device)
        {
            device.ResolveRenderTarget(0);
        }

        protected void renderQuad(GraphicsDevice device, Effect effect, Texture2D texture)
        {
            renderQuad(device, effect, texture, new Rectangle(0, 0, device.Viewport.Width, device.Viewport.Height));
        }

        /// <summary>
        /// Draws the texture through the effect over the rectangle.
        /// </summary>
        protected void renderQuad(GraphicsDevice device, Effect effect, Texture2D texture, Rectangle rectangle)
        {
            device.Textures[0] = texture;
            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                pass.End();
            }
            effect.End();
        }

        /// <summary>
        /// Sends the scene that follows to this processor's render target.
        /// </summary>
        internal void BeginScene(GraphicsDevice device)
        {
            device.SetRenderTarget(0, renderTarget);
        }

        /// <summary>
        /// Applies this processor to the rendered scene.
        /// </summary>
        internal void EndScene(GraphicsDevice device)
        {
            drawOnPreviousProcessor(device, null);
        }

        #endregion
    }
}
