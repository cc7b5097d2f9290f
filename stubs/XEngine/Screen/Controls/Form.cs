// Stand-in for the Alrotec XEngine: a full-screen form that takes key presses from the pads.
using Alrotec.XEngine.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Screen.Controls
{
    public class Form : ScreenControl
    {
        #region Definitions

        public delegate void FormNotificationDelegate(string Message);

        /// <summary>
        /// The keys of a form: A, B, Start and the DPad, under each name the game uses.
        /// </summary>
        public enum FormKeys
        {
            Enter,
            OK = Enter,
            AceptKey = Enter,
            FORM_BUTTON_OK = Enter,
            Select = Enter,
            Intro = Enter,
            Back,
            Cancel = Back,
            CancelKey = Back,
            FORM_BUTTON_CANCEL = Back,
            Escape = Back,
            Start,
            Up,
            UpKey = Up,
            Down,
            DownKey = Down,
            Left,
            LeftKey = Left,
            Right,
            RightKey = Right
        }

        #endregion

        #region Fields

        private GamePadManager[] gamePadManagers;

        #endregion

        #region Events

        public event FormNotificationDelegate OnNotification;

        #endregion

        #region Properties

        internal GamePadManager[] GamePadManagers
        {
            get { return gamePadManagers; }
        }

        #endregion

        #region Methods

        public Form()
        {
            Width = 1280;
            Height = 720;
        }

        protected internal virtual void OnInitialize()
        {
        }

        public virtual void OnKeyPress(FormKeys key)
        {
        }

        /// <summary>
        /// Takes key presses from these pads only.
        /// </summary>
        public void SetGamePadManagers(GamePadManager[] gamePadManagers)
        {
            this.gamePadManagers = gamePadManagers;
        }

        protected void Notify(string message)
        {
            Console.Out.WriteLine("notify " + GetType().Name + " " + message);
            if (OnNotification != null)
                OnNotification(message);
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }

        #endregion
    }
}
