// Stand-in for the Alrotec XEngine: the game's input, the four pads.
namespace Alrotec.XEngine.Input
{
    public class InputManager
    {
        #region Fields

        private GamePads pads = new GamePads();

        #endregion

        #region Properties

        public GamePads Pads
        {
            get { return pads; }
        }

        #endregion

        #region Methods

        internal void Update(float elapsedTime)
        {
            foreach (GamePadManager pad in pads.Players.Values)
                pad.Update(elapsedTime);
        }

        #endregion
    }
}
