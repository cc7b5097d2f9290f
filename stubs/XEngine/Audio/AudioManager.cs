// Stand-in for the Alrotec XEngine: the loaded audio packages by name.
namespace Alrotec.XEngine.Audio
{
    public class AudioManager
    {
        #region Fields

        private Dictionary<string, AudioPackage> packages = new Dictionary<string, AudioPackage>();

        #endregion

        #region Methods

        public AudioPackage LoadAudioPackage(string name, string folder, string engineName, string waveBankName, string soundBankName)
        {
            packages[name] = new AudioPackage();
            return packages[name];
        }

        public void UnloadAudioPackage(string name)
        {
            packages.Remove(name);
        }

        #endregion
    }
}
