// Stand-in for the Microsoft XNA Framework 2.0: GraphicsDevice, a headless device that draws nothing
// and keeps the record of the current frame (DrawLog) that SpriteBatch writes into.

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        #region Constants

        private const int ScreenWidth = 1280;
        private const int ScreenHeight = 720;

        #endregion

        #region Fields

        private readonly List<string> drawLog = new List<string>();
        private readonly RenderState renderState = new RenderState();
        private readonly TextureCollection textures = new TextureCollection();
        private readonly VertexStreamCollection vertices = new VertexStreamCollection();
        private readonly DisplayMode displayMode = new DisplayMode(SurfaceFormat.Color);
        private DepthStencilBuffer depthStencilBuffer = new DepthStencilBuffer();

        #endregion

        #region Properties

        /// <summary>
        /// What the sprite batches drew since the last Clear (one line each).
        /// </summary>
        public List<string> DrawLog
        {
            get { return drawLog; }
        }

        public RenderState RenderState
        {
            get { return renderState; }
        }

        public Viewport Viewport
        {
            // This stub always gives a fixed 1280 by 720, whereas XNA's viewport follows the back
            // buffer or render target set on the device.
            get { return new Viewport(ScreenWidth, ScreenHeight); }
        }

        public DisplayMode DisplayMode
        {
            get { return displayMode; }
        }

        public TextureCollection Textures
        {
            get { return textures; }
        }

        public VertexStreamCollection Vertices
        {
            get { return vertices; }
        }

        public IndexBuffer Indices { get; set; }

        public VertexDeclaration VertexDeclaration { get; set; }

        public DepthStencilBuffer DepthStencilBuffer
        {
            get { return depthStencilBuffer; }
            set { depthStencilBuffer = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Begins a new frame: the draw record is emptied.
        /// </summary>
        public void Clear(Color color)
        {
            // The colour is ignored and nothing is cleared, unlike XNA, which fills the render
            // target with that colour; here the call only empties the draw log.
            drawLog.Clear();
        }

        /// <summary>
        /// Present, SetRenderTarget, ResolveRenderTarget and DrawIndexedPrimitives do nothing in
        /// this stub, whereas in XNA they show the frame, switch and resolve render targets, and
        /// draw.
        /// </summary>
        public void Present()
        {
        }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
        }

        public void ResolveRenderTarget(int renderTargetIndex)
        {
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex,
            int numVertices, int startIndex, int primitiveCount)
        {
        }

        #endregion
    }

    public struct Viewport
    {
        #region Constructors

        internal Viewport(int width, int height)
        {
            Width = width;
            Height = height;
        }

        #endregion

        #region Properties

        public int Width { get; }

        public int Height { get; }

        #endregion
    }

    public class DisplayMode
    {
        #region Constructors

        internal DisplayMode(SurfaceFormat format)
        {
            Format = format;
        }

        #endregion

        #region Properties

        public SurfaceFormat Format { get; }

        #endregion
    }

    /// <summary>
    /// The device's texture samplers.
    /// </summary>
    public class TextureCollection
    {
        #region Fields

        private readonly Texture2D[] textures = new Texture2D[16];

        #endregion

        #region Constructors

        internal TextureCollection()
        {
        }

        #endregion

        #region Indexer

        public Texture2D this[int index]
        {
            get { return textures[index]; }
            set { textures[index] = value; }
        }

        #endregion
    }

    /// <summary>
    /// The device's vertex streams.
    /// </summary>
    public class VertexStreamCollection
    {
        #region Fields

        private readonly VertexStream[] streams = new VertexStream[16];

        #endregion

        #region Constructors

        internal VertexStreamCollection()
        {
            for (int i = 0; i < streams.Length; i++)
            {
                streams[i] = new VertexStream();
            }
        }

        #endregion

        #region Indexer

        public VertexStream this[int index]
        {
            get { return streams[index]; }
        }

        #endregion
    }

    public class VertexStream
    {
        #region Constructors

        internal VertexStream()
        {
        }

        #endregion

        #region Methods

        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
        {
        }

        #endregion
    }
}
