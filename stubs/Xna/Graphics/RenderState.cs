// Stand-in for the Microsoft XNA Framework 2.0: RenderState, the device's fixed-function states (kept, not applied).

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// These settings are only stored here, while XNA applies each one to the device.
    /// </summary>
    public class RenderState
    {
        #region Constructors

        internal RenderState()
        {
            CullMode = CullMode.CullCounterClockwiseFace;
            DepthBufferEnable = true;
            DepthBufferFunction = CompareFunction.LessEqual;
            DepthBufferWriteEnable = true;
            AlphaFunction = CompareFunction.Always;
            AlphaBlendOperation = BlendFunction.Add;
        }

        #endregion

        #region Properties

        public CullMode CullMode { get; set; }

        public bool DepthBufferEnable { get; set; }

        public CompareFunction DepthBufferFunction { get; set; }

        public bool DepthBufferWriteEnable { get; set; }

        public bool AlphaBlendEnable { get; set; }

        public BlendFunction AlphaBlendOperation { get; set; }

        public bool AlphaTestEnable { get; set; }

        public CompareFunction AlphaFunction { get; set; }

        #endregion
    }
}
