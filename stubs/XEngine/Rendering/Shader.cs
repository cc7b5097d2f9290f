// Stand-in for the Alrotec XEngine: an effect asset and the parameters injected into it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Rendering
{
    public class Shader
    {
        #region Delegates

        public delegate void ShaderParameterMethod(Effect shader);

        #endregion

        #region Fields

        private string effectAsset;
        private Effect effect;

        #endregion

        #region Events

        public event ShaderParameterMethod OnSetShaderParameters;

        #endregion

        #region Properties

        public Effect Effect
        {
            get { return effect; }
        }

        #endregion

        #region Methods

        public Shader(string effectAsset)
        {
            this.effectAsset = effectAsset;
        }

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            effect = myLoader.Load<Effect>(effectAsset);
        }

        /// <summary>
        /// Sets the world and view matrices, then the owner's own parameters.
        /// </summary>
        public void InjectParameters(Matrix worldMatrix)
        {
            if (effect.Parameters["World"] != null)
                effect.Parameters["World"].SetValue(worldMatrix);
            if (effect.Parameters["View"] != null && Engine.Instance.CameraManager.ActiveCamera != null)
                effect.Parameters["View"].SetValue(Engine.Instance.CameraManager.ActiveCamera.View);
            if (OnSetShaderParameters != null)
                OnSetShaderParameters(effect);
        }

        #endregion
    }
}
