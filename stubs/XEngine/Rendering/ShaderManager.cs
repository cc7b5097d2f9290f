// Stand-in for the Alrotec XEngine: the shaders by name, loaded once.
using Microsoft.Xna.Framework;

namespace Alrotec.XEngine.Rendering
{
    public class ShaderManager
    {
        #region Fields

        private Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private Vector4 ambientColor;

        #endregion

        #region Properties

        public Vector4 AmbientColor
        {
            get { return ambientColor; }
            set { ambientColor = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives the shader registered under the name, loading it with the current content manager the first time.
        /// </summary>
        public Shader LoadShader(string name, string effectAsset)
        {
            if (!shaders.ContainsKey(name))
            {
                Shader shader = new Shader(effectAsset);
                shader.LoadGraphicsContent(Engine.Instance.GraphicDeviceManager.GraphicsDevice, Engine.Instance.ContentManager);
                shaders[name] = shader;
            }
            return shaders[name];
        }

        #endregion
    }
}
