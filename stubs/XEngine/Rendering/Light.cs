// Stand-in for the Alrotec XEngine: a light of the scene.
using Microsoft.Xna.Framework;

namespace Alrotec.XEngine.Rendering
{
    public class Light : Camera
    {
        #region Fields

        private Vector4 diffuseColor;
        private Vector4 specularColor;

        #endregion

        #region Properties

        public Vector4 DiffuseColor
        {
            get { return diffuseColor; }
            set { diffuseColor = value; }
        }

        public Vector4 SpecularColor
        {
            get { return specularColor; }
            set { specularColor = value; }
        }

        #endregion
    }
}
