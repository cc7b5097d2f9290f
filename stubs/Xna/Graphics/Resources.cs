// Stand-in for the Microsoft XNA Framework 2.0: the placeholder graphics resources (textures, buffers, render targets).

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A blank texture that remembers its asset name.
    /// </summary>
    public class Texture2D
    {
        #region Fields

        private readonly string name;

        #endregion

        #region Constructors

        internal Texture2D(string name)
        {
            this.name = name;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        #endregion
    }

    public class RenderTarget2D
    {
        #region Fields

        private readonly Texture2D texture = new Texture2D(null);

        #endregion

        #region Constructors

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Always returns the same blank texture, whereas in XNA it holds what was drawn to the
        /// target.
        /// </summary>
        public Texture2D GetTexture()
        {
            return texture;
        }

        /// <summary>
        /// Releases the target; a placeholder holds no device memory.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }

    public class DepthStencilBuffer
    {
        internal DepthStencilBuffer()
        {
        }
    }

    public class IndexBuffer
    {
        internal IndexBuffer()
        {
        }
    }

    public class VertexBuffer
    {
        internal VertexBuffer()
        {
        }
    }

    public class VertexDeclaration
    {
        internal VertexDeclaration()
        {
        }
    }
}
