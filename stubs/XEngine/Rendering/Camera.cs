// Stand-in for the Alrotec XEngine: a camera, kept as its view matrix.
using Microsoft.Xna.Framework;

namespace Alrotec.XEngine.Rendering
{
    public class Camera
    {
        #region Fields

        private Matrix view = Matrix.Identity;

        #endregion

        #region Properties

        public Matrix View
        {
            get { return view; }
        }

        #endregion

        #region Methods

        public void LookAt(Vector3 position, Vector3 target, Vector3 up)
        {
            view = Matrix.CreateLookAt(position, target, up);
        }

        #endregion
    }
}
