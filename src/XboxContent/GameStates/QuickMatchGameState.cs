/*
 * Game state for the quick-match setup menu: it owns a QuickMatchForm and turns the form's
 * notifications into its own. OnLoad loads the menu audio package, starts the menu music and puts
 * the form at ChooseSide; OnInitialize adds the form to the screen and resets its options. "PLAY"
 * removes the form, stops and disposes the music, and notifies "playquickmatch". "CANCEL" removes
 * the form and notifies "endquickmatch".
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Audio;
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Screen.Controls;
using Microsoft.Xna.Framework.Audio;


namespace Alrotec.XtremeTableSoccer.GameStates
{
    using XEngine = Alrotec.XEngine.Engine;
    public class QuickMatchGameState : Alrotec.XEngine.GameState
    {
        private enum QuickMatchStates
        {
            options,
            playing,
            exit
        }

        private QuickMatchForm form;
        private AudioPackage audio;
        private Cue musicCue;
        private QuickMatchStates currentstate;

        /// <summary>
        /// Read straight from the form, so it reflects whatever the player has picked on screen.
        /// </summary>
        public Alrotec.XtremeTableSoccer.Logic.MatchOptions MatchOptions
        {
            get { return form.MatchOptions; }
        }
        public QuickMatchGameState()
        {
            form = new QuickMatchForm();
            form.OnNotification += new Form.FormNotificationDelegate(form_OnNotification);
        }

        private void changeState(QuickMatchStates newstate)
        {
            // The state is recorded before the side effects, so it is already current when Notify
            // reaches the owner.
            currentstate = newstate;
            switch (newstate)
            {
                case QuickMatchStates.options:
                    XEngine.Instance.ScreenManager.AddForm(form);
                    form.ResetOptions();
                    break;
                case QuickMatchStates.playing:
                    XEngine.Instance.ScreenManager.RemoveForm(form);
                    // The music cue created in OnLoad is stopped and disposed here, so OnLoad must
                    // have run before "PLAY" arrives.
                    musicCue.Stop(AudioStopOptions.AsAuthored);
                    musicCue.Dispose();
                    base.Notify("playquickmatch");
                    break;
                case QuickMatchStates.exit:
                    XEngine.Instance.ScreenManager.RemoveForm(form);
                    base.Notify("endquickmatch");
                    break;
                default:
                    break;
            }
        }

        private void match_OnNotification(string Result)
        {
            switch (Result)
            {
                case "quit":
                    changeState(QuickMatchStates.exit);
                    break;
                default:
                    break;
            }
        }

        private void form_OnNotification(string Message)
        {
            switch (Message)
            {
                case "CANCEL":
                    changeState(QuickMatchStates.exit);
                    break;
                case "PLAY":
                    changeState(QuickMatchStates.playing);
                    break;
                default:
                    break;
            }
        }
        
        protected override void OnLoad()
        {
            XEngine.Instance.LoadManagers(ContentManager); //cargamos los content managers
            // The package is registered under the name "QuickMatch", which OnUnload uses to
            // release it.
            audio = XEngine.Instance.AudioManager.LoadAudioPackage("QuickMatch", "Content\\Audio\\Menu", "Menu", "MenuWaveBank", "MenuSoundBank");
            // Shares the loaded package with the form.
            form.Audio = audio;
            musicCue = audio.GetCue("MatchMenu");
            musicCue.Play();
            form.ChangeState(QuickMatchForm.QuickMatchStates.ChooseSide);
            
        }

        protected override void OnUnload()
        {
            XEngine.Instance.AudioManager.UnloadAudioPackage("QuickMatch");
        }

        protected override void OnInitialize()
        {
            changeState(QuickMatchStates.options);
        }

        protected override void OnDestroy()
        {
            
        }
    }
}
