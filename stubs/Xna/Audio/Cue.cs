// Stand-in for the Microsoft XNA Framework 2.0: Cue, a sound that plays nothing and prints a trace line instead.

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored,
        Immediate
    }

    public class Cue : IDisposable
    {
        #region Fields

        private readonly string name;

        #endregion

        #region Constructors

        public Cue(string name)
        {
            this.name = name;
        }

        #endregion


        #region Methods

        public void Play()
        {
            Console.Out.WriteLine("cue " + name + " play");
        }

        public void Stop(AudioStopOptions options)
        {
            Console.Out.WriteLine("cue " + name + " stop");
        }

        public void SetVariable(string name, float value)
        {
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
