/*
 * Game state for the main menu. OnInitialize creates the MainMenuForm and registers it with the
 * screen manager. OnLoad loads the managers and the menu audio, gives the audio to the form and
 * starts the menu song. OnLoad uses form, so it relies on OnInitialize having run first. Menu
 * choices that leave the menu are passed up through Notify, and "options" and "howtoplay" are
 * handled inside the form by changing its state.
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XtremeTableSoccer.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen;
using Alrotec.XtremeTableSoccer.Logic.Mods;
using Alrotec.XEngine.Audio;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    public class MainMenuGameState : GameState
    {
        private MainMenuForm form;
        private AudioPackage audio;

        public MainMenuGameState() { }

        void form_OnNotification(string Message)
        {
            // The four choices "tournament", "quickmatch", "quit" and "credits" are passed up
            // unchanged, so the owner must match these exact strings.
            switch (Message)
            {
                case "tournament":
                    base.Notify(Message);
                    break;

                case "quickmatch":
                    base.Notify(Message);
                    break;

                case "quit":
                    base.Notify(Message);
                    break;

                case "credits":
                    base.Notify(Message);
                    break;

                case "options":
                    form.changeState(MainMenuForm.MainMenuStates.MenuHiding);
                    break;

                case "howtoplay":
                    form.changeState(MainMenuForm.MainMenuStates.HowToPlayAppearing);
                    break;
            }
        }
        protected override void OnLoad()
        {
            Engine.Instance.LoadManagers(base.ContentManager);
            // The "mainmenu" key registered here is the one OnUnload uses to release the package.
            audio = Engine.Instance.AudioManager.LoadAudioPackage("mainmenu", "Content\\Audio\\Menu", "Menu", "MenuWaveBank", "MenuSoundBank");
            form.Audio = audio;
            audio.PlayCue("MainMenuSong");
        }

        protected override void OnInitialize()
        {
            form = new MainMenuForm();
            form.OnNotification += new Form.FormNotificationDelegate(form_OnNotification);

            Engine.Instance.ScreenManager.AddForm(form);
            Engine.Instance.ClearColor = Color.Black;
        }

        void how2playForm_OnNotification(string Message)
        {
        }
        protected override void OnDestroy()
        {
            Engine.Instance.ScreenManager.RemoveForm(form);
            form = null;
        }

        protected override void OnUnload()
        {
            // The audio is released on each unload, and OnLoad loads it again and restarts the
            // song.
            Engine.Instance.AudioManager.UnloadAudioPackage("mainmenu");
            Engine.Instance.ScreenManager.RemoveForm(form);
        }
    }
}
