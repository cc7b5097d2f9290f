// Stand-in for the Alrotec XEngine: one pad's state each frame, its events and its button patterns.
using Alrotec.XEngine.Input.Pattern;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Alrotec.XEngine.Input
{
    public delegate void BeforePlayerPadUpdate(GamePadState state);
    public delegate void AfterPlayerPadUpdate(GamePadState state);

    public class GamePadManager
    {
        #region Fields

        private PlayerIndex index;
        private GamePadState state;
        private GamePadState previousState;
        private PatternManager patterns = new PatternManager();

        #endregion

        #region Events

        public event BeforePlayerPadUpdate OnBeforePlayerPadUpdate;
        public event AfterPlayerPadUpdate OnAfterPlayerPadUpdate;

        #endregion

        #region Properties

        public GamePadState State
        {
            get { return state; }
        }

        public PatternManager Patterns
        {
            get { return patterns; }
        }

        #endregion

        #region Methods

        public GamePadManager(PlayerIndex index)
        {
            this.index = index;
        }

        /// <summary>
        /// Reads the pad, then raises its events around the pattern check.
        /// </summary>
        internal void Update(float elapsedTime)
        {
            previousState = state;
            state = GamePad.GetState(index);
            if (OnBeforePlayerPadUpdate != null)
                OnBeforePlayerPadUpdate(state);
            patterns.Update(state, previousState, elapsedTime);
            if (OnAfterPlayerPadUpdate != null)
                OnAfterPlayerPadUpdate(state);
        }

        /// <summary>
        /// Tells whether the button went down this frame.
        /// </summary>
        internal bool IsNewlyPressed(Buttons button)
        {
            return state.IsButtonDown(button) && !previousState.IsButtonDown(button);
        }

        #endregion
    }
}
