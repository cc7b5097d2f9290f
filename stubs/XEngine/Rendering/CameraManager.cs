// Stand-in for the Alrotec XEngine: the cameras by name, and the active one.
namespace Alrotec.XEngine.Rendering
{
    public class CameraManager
    {
        #region Fields

        private Dictionary<string, Camera> cameras = new Dictionary<string, Camera>();
        private Camera activeCamera;

        #endregion

        #region Properties

        public Camera ActiveCamera
        {
            get { return activeCamera; }
        }

        #endregion

        #region Methods

        public void SetActiveCamera(string name)
        {
            if (!cameras.ContainsKey(name))
                cameras[name] = new Camera();
            activeCamera = cameras[name];
        }

        #endregion
    }
}
