// Stand-in for the Alrotec XEngine: the post processor applied to each rendered frame.
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering
{
    public class PostProcessorManager
    {
        #region Fields

        private PostProcessor postProcessor;

        #endregion

        #region Methods

        public void SetPostProcessor(PostProcessor postProcessor)
        {
            this.postProcessor = postProcessor;
        }

        internal void BeginScene(GraphicsDevice device)
        {
            if (postProcessor != null)
                postProcessor.BeginScene(device);
        }

        internal void EndScene(GraphicsDevice device)
        {
            if (postProcessor != null)
                postProcessor.EndScene(device);
        }

        #endregion
    }
}
