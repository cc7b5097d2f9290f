// Stand-in for the Microsoft XNA Framework 2.0: GamePad, the four pads; their states are set by the engine's script
// (SetState and Reset are stand-in members, not XNA's).

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        #region Fields

        private static readonly GamePadState[] states = new GamePadState[4];

        #endregion

        #region Constructors

        static GamePad()
        {
            Reset();
        }

        #endregion

        #region Methods

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return states[(int)playerIndex];
        }

        /// <summary>
        /// Sets a pad (connected); its packet number moves on only when its input changes.
        /// </summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            GamePadState previous = states[(int)playerIndex];
            int packetNumber = state.HasSameInput(previous) ? previous.PacketNumber : previous.PacketNumber + 1;
            states[(int)playerIndex] = new GamePadState(state, packetNumber);
        }

        /// <summary>
        /// Puts the four pads back to connected, nothing pressed, packet number 1.
        /// </summary>
        public static void Reset()
        {
            for (int i = 0; i < states.Length; i++)
            {
                states[i] = new GamePadState(new GamePadState(), 1);
            }
        }

        #endregion
    }
}
