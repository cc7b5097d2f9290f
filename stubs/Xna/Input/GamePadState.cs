// Stand-in for the Microsoft XNA Framework 2.0: GamePadState and its parts (buttons, direction pad, sticks, triggers).

namespace Microsoft.Xna.Framework.Input
{
    public struct GamePadState
    {
        #region Fields

        private readonly Buttons buttons;
        private readonly Vector2 leftThumbStick;
        private readonly Vector2 rightThumbStick;
        private readonly float leftTrigger;
        private readonly float rightTrigger;
        private readonly bool isConnected;
        private readonly int packetNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// A connected pad holding the given buttons.
        /// </summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger,
            params Buttons[] buttons)
        {
            this.leftThumbStick = leftThumbStick;
            this.rightThumbStick = rightThumbStick;
            this.leftTrigger = leftTrigger;
            this.rightTrigger = rightTrigger;
            this.buttons = 0;
            foreach (Buttons button in buttons)
            {
                this.buttons |= button;
            }
            isConnected = true;
            packetNumber = 0;
        }

        /// <summary>
        /// The same input, connected, with that packet number.
        /// </summary>
        internal GamePadState(GamePadState state, int packetNumber)
        {
            this = state;
            isConnected = true;
            this.packetNumber = packetNumber;
        }

        #endregion

        #region Properties

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(buttons); }
        }

        public GamePadDPad DPad
        {
            get { return new GamePadDPad(buttons); }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return new GamePadThumbSticks(leftThumbStick, rightThumbStick); }
        }

        public GamePadTriggers Triggers
        {
            get { return new GamePadTriggers(leftTrigger, rightTrigger); }
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public int PacketNumber
        {
            get { return packetNumber; }
        }

        #endregion

        #region Methods

        public bool IsButtonDown(Buttons button)
        {
            return (buttons & button) == button;
        }

        /// <summary>
        /// Whether both states hold the same buttons, sticks and triggers.
        /// </summary>
        internal bool HasSameInput(GamePadState other)
        {
            return buttons == other.buttons
                && leftThumbStick == other.leftThumbStick && rightThumbStick == other.rightThumbStick
                && leftTrigger == other.leftTrigger && rightTrigger == other.rightTrigger;
        }

        #endregion
    }

    /// <summary>
    /// Only Start and RightShoulder can be read here, while XNA's GamePadButtons also exposes A, B,
    /// X, Y, Back and LeftShoulder, so reading any of those needs IsButtonDown on the state.
    /// </summary>
    public struct GamePadButtons
    {
        #region Fields

        private readonly Buttons buttons;

        #endregion

        #region Constructors

        internal GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        #endregion

        #region Properties

        public ButtonState Start
        {
            get { return stateOf(Buttons.Start); }
        }

        public ButtonState RightShoulder
        {
            get { return stateOf(Buttons.RightShoulder); }
        }

        #endregion

        #region Private Methods

        private ButtonState stateOf(Buttons button)
        {
            return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }

        #endregion
    }

    public struct GamePadDPad
    {
        #region Fields

        private readonly Buttons buttons;

        #endregion

        #region Constructors

        internal GamePadDPad(Buttons buttons)
        {
            this.buttons = buttons;
        }

        #endregion

        #region Properties

        public ButtonState Up
        {
            get { return stateOf(Buttons.DPadUp); }
        }

        public ButtonState Down
        {
            get { return stateOf(Buttons.DPadDown); }
        }

        public ButtonState Left
        {
            get { return stateOf(Buttons.DPadLeft); }
        }

        public ButtonState Right
        {
            get { return stateOf(Buttons.DPadRight); }
        }

        #endregion

        #region Private Methods

        private ButtonState stateOf(Buttons button)
        {
            return (buttons & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }

        #endregion
    }

    public struct GamePadThumbSticks
    {
        #region Constructors

        internal GamePadThumbSticks(Vector2 left, Vector2 right)
        {
            Left = left;
            Right = right;
        }

        #endregion

        #region Properties

        public Vector2 Left { get; }

        public Vector2 Right { get; }

        #endregion
    }

    public struct GamePadTriggers
    {
        #region Constructors

        internal GamePadTriggers(float left, float right)
        {
            Left = left;
            Right = right;
        }

        #endregion

        #region Properties

        public float Left { get; }

        public float Right { get; }

        #endregion
    }
}
