// Stand-in for the Alrotec XEngine: an audio package (engine, wave bank and sound bank) giving its cues.
using Microsoft.Xna.Framework.Audio;

namespace Alrotec.XEngine.Audio
{
    public class AudioPackage
    {
        #region Methods

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }

        public void PlayCue(string name)
        {
            GetCue(name).Play();
        }

        #endregion
    }
}
