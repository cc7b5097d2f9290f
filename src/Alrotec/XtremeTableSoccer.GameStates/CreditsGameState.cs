/*
 * Game state for the credits screen. OnInitialize creates the credits form and registers it with
 * the screen manager. OnLoad loads the menu audio package and plays its "Credits" cue, and
 * OnUnload undoes both. The form's "EXIT" notification is forwarded as "back"; any other message
 * is ignored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Audio;
using Microsoft.Xna.Framework.Audio;
using Alrotec.XEngine.Screen.Controls;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    using Alrotec.XEngine.Screen.Controls;

    public class CreditsGameState:GameState
    {
        private Alrotec.XtremeTableSoccer.GUI.CreditsForm form;
        private AudioPackage audio;
        private Cue musicCue;

        public CreditsGameState()
        {

        }


        void form_OnNotification(string Message)
        {
            switch (Message)
            {
                case "EXIT":
                    base.Notify("back");
                    break;
            }
        }

        protected override void OnInitialize()
        {
            form = new CreditsForm();
            form.OnNotification += new Form.FormNotificationDelegate(form_OnNotification);
            Engine.Instance.ScreenManager.AddForm(form);
        }

        protected override void OnLoad()
        {
            Engine.Instance.LoadManagers(ContentManager);


            // The package name "mainmenu" must match the one unloaded in OnUnload.
            audio = Engine.Instance.AudioManager.LoadAudioPackage("mainmenu", @"Content\Audio\Menu", "Menu", "MenuWaveBank", "MenuSoundBank");
            musicCue = audio.GetCue("Credits");
            musicCue.Play();
        }

        protected override void OnUnload()
        {
            // The cue is stopped before its package is unloaded. This relies on OnLoad having set
            // musicCue.
            musicCue.Stop(AudioStopOptions.AsAuthored);

            Engine.Instance.ScreenManager.RemoveForm(form);

            Engine.Instance.AudioManager.UnloadAudioPackage("mainmenu");
        }

        protected override void OnDestroy()
        {
        }
    }
}
