/*
 * A quick-match setup screen that steps through three child controls: choose side, then teams,
 * then match options. Only the control for the current state is visible and receives key presses
 * and updates. Each control reports "OK" or "CANCEL" through its OnButton event: OK saves its
 * choices into the shared MatchOptions and moves forward, and CANCEL goes back one step. The form
 * notifies "PLAY" after the last step or "CANCEL" if the first step is cancelled.
 */
using Alrotec.XEngine.Screen.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XEngine.Audio;

namespace Alrotec.XtremeTableSoccer.GUI
{
    class QuickMatchForm : Form
    {
        /// <summary>
        /// None is the starting state, in which no child control is shown or fed input.
        /// </summary>
        public enum QuickMatchStates
        {
            None, ChooseSide, ChooseTeams, ChooseOptions

        }


        /// <summary>
        /// Optional; when null, state changes play no sound cues.
        /// </summary>
        private AudioPackage audio;
        public AudioPackage Audio
        {
            get { return audio; }
            set { audio = value; }
        }
        /// <summary>
        /// The controls must exist before ChangeState runs, since it sets their Visible flags.
        /// Starting in None hides all three until another state is requested.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            InitializeControls();
            ChangeState(QuickMatchStates.None);
        }

        
        /// <summary>
        /// Stays null until ResetOptions is called, and every step's SaveOptions and LoadOptions
        /// receive this same object, so ResetOptions must run before the steps are used.
        /// </summary>
        private MatchOptions matchOptions;
        ChooseSideControl chooseSideControl;
        ChooseTeamControl chooseTeamControl;
        ChooseMatchOptionsControl chooseMatchOptionsControl;
       
        private QuickMatchStates formState;
        public MatchOptions MatchOptions
        {
            get { return matchOptions;}
        }

        private void InitializeControls()
        {

            chooseSideControl = new ChooseSideControl();
            chooseSideControl.OnButton += chooseSideControl_OnButton;
            AddChildControl(chooseSideControl);

            chooseTeamControl = new ChooseTeamControl();
            chooseTeamControl.OnButton += chooseTeamControl_OnButton;
            AddChildControl(chooseTeamControl);

            chooseMatchOptionsControl = new ChooseMatchOptionsControl();
            chooseMatchOptionsControl.OnButton += chooseMatchOptionsControl_OnButton;
            AddChildControl(chooseMatchOptionsControl);


        }      

        /// <summary>
        /// Keys go only to the active step's control; in None they are dropped.
        /// </summary>
        public override void OnKeyPress(FormKeys key)
        {
            switch (formState)
            {
                case QuickMatchStates.ChooseSide:
                    chooseSideControl.KeyPress(key);
                    break;
                case QuickMatchStates.ChooseOptions:
                    chooseMatchOptionsControl.KeyPress(key);
                    break;
                case QuickMatchStates.ChooseTeams:
                    chooseTeamControl.KeyPress(key);
                    break;
            }
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            switch (formState)
            {
                case QuickMatchStates.ChooseSide:
                    chooseSideControl.Update(elapsedTime);
                    break;
                case QuickMatchStates.ChooseOptions:
                    chooseMatchOptionsControl.Update(elapsedTime);
                    break;
                case QuickMatchStates.ChooseTeams:
                    chooseTeamControl.Update(elapsedTime);
                    break;
            }
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            base.OnRender(device, spriteBatch);            
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            base.OnLoadGraphicContent(myDevice, myLoader);
        }
       

        /// <summary>
        /// Hides all three controls first so exactly one is visible afterwards, or none for None.
        /// formState is updated last, after the new control is set up.
        /// </summary>
        public void ChangeState(QuickMatchStates newState)
        {

            chooseMatchOptionsControl.Visible = false;
            chooseTeamControl.Visible = false;
            chooseSideControl.Visible = false;
            
            switch(newState)
            {
                case QuickMatchStates.ChooseSide:
                    chooseSideControl.Visible = true;
                    chooseSideControl.changeState(ChooseSideControl.QuickMatchStates.Appearing);
                    if (audio != null)
                        audio.PlayCue("selectside");
                    break;
                case QuickMatchStates.ChooseTeams:
                    // The team control is given the shared options before it appears, including
                    // whatever the side step saved.
                    chooseTeamControl.LoadOptions(matchOptions);
                    chooseTeamControl.Visible = true;
                    chooseTeamControl.changeState(ChooseTeamControl.QuickMatchStates.Appearing);
                    if (audio != null)
                        audio.PlayCue("selectteam");
                    break;
                // Unlike the other two steps, the options control gets no Appearing state change
                // and no LoadOptions call.
                case QuickMatchStates.ChooseOptions:
                    chooseMatchOptionsControl.Visible = true;
                    if (audio != null)
                        audio.PlayCue("selectoptions");
                 break;

            }
            formState = newState;
          
        }

        /// <summary>
        /// OK saves the options and tells the owner to start the match; CANCEL goes back to team
        /// selection.
        /// </summary>
        void chooseMatchOptionsControl_OnButton(string Message)
        {
            if(Message == "OK")
            {
                chooseMatchOptionsControl.SaveOptions(matchOptions);
                Notify("PLAY");
            }
            if(Message == "CANCEL")
            {
                ChangeState(QuickMatchStates.ChooseTeams);
            }
        }

        /// <summary>
        /// OK saves the team choices and moves on to options; CANCEL goes back to side selection.
        /// </summary>
        void chooseTeamControl_OnButton(string Message)
        {
            if(Message == "OK")
            {
                chooseTeamControl.SaveOptions(matchOptions);
                ChangeState(QuickMatchStates.ChooseOptions);
            }
            if (Message == "CANCEL")
            {
                ChangeState(QuickMatchStates.ChooseSide);
            }
        }

        /// <summary>
        /// CANCEL here leaves the whole form by notifying the owner, since there is no earlier
        /// step.
        /// </summary>
        void chooseSideControl_OnButton(string Message)
        {
           
            if (Message == "OK")
            {
                chooseSideControl.SaveOptions(matchOptions);
                ChangeState(QuickMatchStates.ChooseTeams);
            }
            if (Message == "CANCEL")
            {
                Notify("CANCEL");
            }

        }

        

        /// <summary>
        /// Starts a new MatchOptions and resets each step. It uses the controls, so it must run
        /// after OnInitialize has created them.
        /// </summary>
        public void ResetOptions()
        {
            matchOptions = new MatchOptions();
            chooseSideControl.Reset();
            chooseMatchOptionsControl.Reset();
            chooseTeamControl.Reset();
  
        }
    }
}
