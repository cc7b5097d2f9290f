// Stand-in for the Alrotec XEngine: the manager of each of the four pads.
using Microsoft.Xna.Framework;

namespace Alrotec.XEngine.Input
{
    public class GamePads
    {
        #region Fields

        private Dictionary<PlayerIndex, GamePadManager> players = new Dictionary<PlayerIndex, GamePadManager>();

        #endregion

        #region Properties

        public Dictionary<PlayerIndex, GamePadManager> Players
        {
            get { return players; }
        }

        public GamePadManager PlayerOne
        {
            get { return players[PlayerIndex.One]; }
        }

        public GamePadManager PlayerTwo
        {
            get { return players[PlayerIndex.Two]; }
        }

        public GamePadManager PlayerThree
        {
            get { return players[PlayerIndex.Three]; }
        }

        public GamePadManager PlayerFour
        {
            get { return players[PlayerIndex.Four]; }
        }

        #endregion

        #region Constructor

        public GamePads()
        {
            foreach (PlayerIndex index in Enum.GetValues<PlayerIndex>())
                players[index] = new GamePadManager(index);
        }

        #endregion
    }
}
