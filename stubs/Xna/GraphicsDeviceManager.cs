// Stand-in for the Microsoft XNA Framework 2.0: GraphicsDeviceManager, which makes the (headless) graphics device.

using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GraphicsDeviceManager
    {
        #region Fields

        private readonly GraphicsDevice graphicsDevice = new GraphicsDevice();

        #endregion

        #region Properties

        /// <summary>
        /// Never null here, whereas XNA gives null until its device exists.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        #endregion
    }
}
