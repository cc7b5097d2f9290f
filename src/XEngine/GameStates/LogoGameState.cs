/*
 * Game state for the logo screen. OnInitialize creates a LogoForm and registers it with the screen
 * manager, and OnLoad loads the engine managers. When the form reports "EXIT", the state passes
 * "back" up to its owner, and OnUnload removes the form from the screen.
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    public class LogoGameState : GameState
    {
        LogoForm form;
        public LogoGameState() { }

        void form_OnNotification(string Message)
        {
            // Other messages from the form are ignored.
            switch (Message)
            {
                case "EXIT":
                    base.Notify("back");
                    break;
            }
        }
        protected override void OnInitialize()
        {
            form = new LogoForm();
            form.OnNotification += new Form.FormNotificationDelegate(form_OnNotification);

            // The form must be registered here before OnUnload can remove it.
            Engine.Instance.ScreenManager.AddForm(form);
        }

        protected override void OnLoad()
        {
            Engine.Instance.LoadManagers(base.ContentManager);
        }

        protected override void OnUnload()
        {
            Engine.Instance.ScreenManager.RemoveForm(form);
        }

        protected override void OnDestroy()
        {
        }
    }
}
