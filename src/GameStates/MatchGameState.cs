/*
 * Runs one match as a meta-state machine over the Match logic object and five in-game forms.
 * OnInitialize builds the forms and the Match, wires their events and enters Presentation. OnLoad
 * then loads managers, post-processing and the "Ingame" audio package, using objects that
 * OnInitialize created. Control flows by events: the intro's "START" begins play, and Match goal
 * events bump the score and start the goal form. The goal form's "LOCAL"/"VISITOR" notification
 * either ends the match at the goal limit or resumes it, timeouts decide the result from the
 * scores, and pausing goes through the menu form.
 */
using System;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XEngine.Logic;
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Rendering.Objects;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Alrotec.XEngine.Physics;
using Microsoft.Xna.Framework.Input;
using Alrotec.XEngine.Scene;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Audio;
using Alrotec.XEngine.Input;
using Microsoft.Xna.Framework.Audio;

using Alrotec.XtremeTableSoccer.Custom;
using Alrotec.XtremeTableSoccer.Custom.Post;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Mods = Alrotec.XtremeTableSoccer.Logic.Mods;
using Players = Alrotec.XtremeTableSoccer.Logic.Players;

namespace Alrotec.XtremeTableSoccer.GameStates
{    
    public class MatchGameState : GameState
    {
        /// <summary>
        /// Top-level phase of the match screen. Match keeps its own finer MatchStates, which
        /// changeState drives from here.
        /// </summary>
        public enum MatchMetaStates
        {
            Presentation,
            Match,
            CelebratingLocalGoal,
            CelebratingVisitorGoal,
            Pause,
            Conclussion
        }

        public enum MatchResult
        {
            Draw,
            LocalWins,
            VisitorsWins
        }

        private Match match;
        private AudioPackage audio;
        private Cue fanfareCue;
        private Cue songCue;
        private MatchOptions options;
        private MatchResult matchResult;

        private InGameMenuForm pauseForm;       
        private InGameGoalForm goalForm;
        private InGameEndForm endForm;
        private InGameIntroForm introForm;
        private ScoresForm scoresForm;

        private BloomPostProcessor postEffect;

        /// <summary>
        /// Phase that changeState last entered; it is read back as the previous phase to decide how
        /// play resumes.
        /// </summary>
        private MatchMetaStates currentState;

        public MatchGameState(MatchOptions options)
        {
            this.options = options;
        }

        #region OnLoad, OnUnload and OnInitialize overriden methods

        /// <summary>
        /// OnInitialize must run first, because postEffect, match, introForm and endForm are all
        /// created there and dereferenced here.
        /// </summary>
        protected override void OnLoad()
        {
            Engine.Instance.LoadManagers(ContentManager);
            postEffect.LoadGraphicsContent(Engine.Instance.GraphicDeviceManager.GraphicsDevice, ContentManager);

            audio = Engine.Instance.AudioManager.LoadAudioPackage(
                "Ingame",
                "Content\\Audio\\Ingame",
                "Ingame", "WaveBank", "SoundBank");

            match.AudioPackage = audio;
            introForm.AudioPackage = audio;
            endForm.AudioPackage = audio;

            fanfareCue = audio.GetCue("fanfare");
            songCue = audio.GetCue("ingame");

            // The fanfare starts at load; the in-game song stays stopped until the intro reports
            // "START".
            fanfareCue.Play();
        }
        /// <summary>
        /// Tears down in dependency order. Forms leave the screen manager first, and the song cue
        /// is stopped before the package it came from is unloaded. CreatePhysicsWorld runs only
        /// after the match logic node is destroyed.
        /// </summary>
        protected override void OnUnload()
        {
            Engine.Instance.ScreenManager.RemoveForm(pauseForm);
            Engine.Instance.ScreenManager.RemoveForm(endForm);
            Engine.Instance.ScreenManager.RemoveForm(introForm);
            Engine.Instance.ScreenManager.RemoveForm(goalForm);
            Engine.Instance.ScreenManager.RemoveForm(scoresForm);
            
            pauseForm = null;
            endForm = null;
            introForm = null;
            goalForm = null;            
            scoresForm = null;

            songCue.Stop(AudioStopOptions.Immediate);

            Engine.Instance.AudioManager.UnloadAudioPackage("Ingame");
            Engine.Instance.LogicManager.DestroyLogicNode(match);
            Engine.Instance.PhysicsManager.CreatePhysicsWorld();
            GC.Collect();
        }

        protected override void OnInitialize()
        {
            // With no options supplied, the match defaults to nine goals, TBL against
            // TimeScratchers and a 15-minute duration. Pad 1 plays pad 2, and neither side has a
            // second controller.
            if (options == null)
            {
                options = new MatchOptions();
                options.goalLimit = MatchOptions.GoalLimits.goals9;
                options.localController1 = MatchOptions.Controllers.pad1;
                options.localController2 = MatchOptions.Controllers.none;
                options.visitorController1 = MatchOptions.Controllers.pad2;
                options.visitorController2 = MatchOptions.Controllers.none;
                options.localTeam = Mods.Mod.Teams.TBL;
                options.visitorTeam = Mods.Mod.Teams.TimeScratchers;
                options.timeDuration = MatchOptions.TimeDurations.min15;
            }

            // Initialize scores form
            scoresForm = new ScoresForm(
                Mods.Mod.AssetFolder(options.localTeam),
                Mods.Mod.AssetFolder(options.visitorTeam));

            pauseForm = new InGameMenuForm();
            pauseForm.OnNotification += new Form.FormNotificationDelegate(ingameForm_OnNotification);

            introForm = new InGameIntroForm("Content\\GUI\\InGame\\intro\\versus_title", 250, 316,
                Mods.Mod.AssetFolder(options.localTeam),
                Mods.Mod.AssetFolder(options.visitorTeam));

            introForm.OnNotification += new Form.FormNotificationDelegate(introForm_OnNotification);

            // The goal form gets the same team folders as the scores form. Its notifications come
            // back to goalForm_OnNotification once a celebration has finished animating out.
            goalForm = new InGameGoalForm(
                Mods.Mod.AssetFolder(options.localTeam), 
                Mods.Mod.AssetFolder(options.visitorTeam),
                "Content\\GUI\\InGame\\goal\\goal_title", 512, 296);
            goalForm.OnNotification += new Form.FormNotificationDelegate(goalForm_OnNotification);

            endForm = new InGameEndForm(
                Mods.Mod.AssetFolder(options.localTeam),
                Mods.Mod.AssetFolder(options.visitorTeam));
            endForm.OnNotification += new Form.FormNotificationDelegate(endForm_OnNotification);

            // Match receives this state and the options; its four events below feed gameplay back
            // into changeState.
            match = new Match(this, options);            
            Engine.Instance.LogicManager.RegisterLogicObject(match, "Content\\Logic\\Match");                       
            match.OnPause += new Match.MatchDelegate(match_OnPause);
            match.OnLocalGoal += new Match.MatchDelegate(match_OnLocalGoal);
            match.OnVisitorGoal += new Match.MatchDelegate(match_OnVisitorGoal);
            match.OnTimeout += new Match.MatchDelegate(match_OnTimeout);
                       
            // Only the scores and intro forms start visible; the pause, end and goal forms are
            // added hidden.
            scoresForm.Visible = true;           
            Engine.Instance.ScreenManager.AddForm(scoresForm);
            match.ScoresForm = scoresForm;

            pauseForm.Visible = false;
            Engine.Instance.ScreenManager.AddForm(pauseForm);

            endForm.Visible = false;
            Engine.Instance.ScreenManager.AddForm(endForm);

            goalForm.Visible = false;
            Engine.Instance.ScreenManager.AddForm(goalForm);

            introForm.Visible = true;
            Engine.Instance.ScreenManager.AddForm(introForm);

            changeState(MatchMetaStates.Presentation);

            postEffect = new BloomPostProcessor();
            Engine.Instance.PostProcessorManager.SetPostProcessor(postEffect);            
        }

        /// <summary>
        /// The post-processor is detached from the manager before it is destroyed, so the manager
        /// no longer holds it when Destroy runs.
        /// </summary>
        protected override void OnDestroy()
        {
            Engine.Instance.PostProcessorManager.SetPostProcessor(null);
            postEffect.Destroy();
        }

        #endregion

        /// <summary>
        /// Records the new phase before acting but keeps the old one, so the Match branch can tell
        /// resuming from a pause apart from restarting after a goal. Each branch pushes the
        /// matching Match.MatchStates and toggles forms; nothing is done for the phase being left.
        /// </summary>
        private void changeState(MatchMetaStates newState)
        {
            MatchMetaStates previous = currentState;
            currentState = newState;
            
            switch (newState)
            {
                case MatchMetaStates.Presentation:
                    pauseForm.Visible = false;
                    endForm.Visible = false;
                    
                    introForm.Visible = true;
                    introForm.Start();
                    break;

                case MatchMetaStates.Match:
                    // From Pause, play continues with BallInPlay, and after a local goal Match
                    // goes to LocalGoal. Every other previous phase, CelebratingVisitorGoal
                    // included, falls to VisitorGoal. The intro handler relies on this by setting
                    // CelebratingLocalGoal as the previous phase.
                    if (previous == MatchMetaStates.Pause)
                    {
                        pauseForm.Visible = false;
                        match.changeState(Match.MatchStates.BallInPlay);
                    }
                    else if (previous == MatchMetaStates.CelebratingLocalGoal)
                    {
                        match.changeState(Match.MatchStates.LocalGoal);
                    }
                    else
                    {
                        match.changeState(Match.MatchStates.VisitorGoal);
                    }
                    break;

                case MatchMetaStates.Pause:
                    // Only the pausing player's pad drives the pause menu. match.PlayerPaused must
                    // be a Players.HumanPlayer, because any other type makes the as cast yield
                    // null and reading PadManager throws.
                    pauseForm.SetGamePadManagers(
                        new GamePadManager[] { (match.PlayerPaused as Players.HumanPlayer).PadManager }
                        );
                    pauseForm.Visible = true;
                    match.changeState(Match.MatchStates.Pause);
                    break;

                case MatchMetaStates.CelebratingLocalGoal:
                    // What happens next is decided later, by goalForm_OnNotification, once the
                    // goal form's animation finishes.
                    goalForm.StartCelebration(GUI.Controls.InGameForm.Sides.Local);
                    audio.PlayCue("goal" );
                    break;

                case MatchMetaStates.CelebratingVisitorGoal:
                    goalForm.StartCelebration(GUI.Controls.InGameForm.Sides.Visitor);
                    audio.PlayCue("goal");
                    break;
                case MatchMetaStates.Conclussion:
                    // The caller must set matchResult first; every caller in this class assigns it
                    // just before entering Conclussion.
                    match.changeState(Match.MatchStates.End);

                    endForm.Visible = true;
                    endForm.StartCelebration(matchResult);

                    scoresForm.Visible = false; 
                    break;
            }
        }

        /// <summary>
        /// Returns true once the score reaches the configured limit, for example goals5 with a
        /// score of 5 or more. A goalLimit value not listed here never ends the match by goals,
        /// leaving the end to match_OnTimeout or quitting.
        /// </summary>
        private bool checkForGoalLimit(int score)
        {
            bool result = false;

            switch (options.goalLimit)
            {
                case MatchOptions.GoalLimits.goals1: if (score >= 1) result = true; break;
                case MatchOptions.GoalLimits.goals3: if (score >= 3) result = true; break;
                case MatchOptions.GoalLimits.goals5: if (score >= 5) result = true; break;
                case MatchOptions.GoalLimits.goals7: if (score >= 7) result = true; break;
                case MatchOptions.GoalLimits.goals9: if (score >= 9) result = true; break;
            }
            return result;
        }        

        #region Match Event handlers
        /// <summary>
        /// The score is incremented before the celebration starts, so the later "VISITOR"
        /// notification checks the limit against the updated count.
        /// </summary>
        void match_OnVisitorGoal() 
        {
            scoresForm.VisitorScore++;
            changeState(MatchMetaStates.CelebratingVisitorGoal);
         
        }

        void match_OnLocalGoal()
        {
            scoresForm.LocalScore++;
            changeState(MatchMetaStates.CelebratingLocalGoal);

        }
        /// <summary>
        /// Exactly one of the three integer comparisons holds, so Conclussion is entered once; a
        /// score of 3 to 3 at timeout gives Draw.
        /// </summary>
        void match_OnTimeout()
        {
            if (scoresForm.LocalScore > scoresForm.VisitorScore)
            {
                matchResult = MatchResult.LocalWins;
                changeState(MatchMetaStates.Conclussion);
            }

            if (scoresForm.LocalScore < scoresForm.VisitorScore)
            {
                matchResult = MatchResult.VisitorsWins;
                changeState(MatchMetaStates.Conclussion);
            }

            if (scoresForm.LocalScore == scoresForm.VisitorScore)
            {
                matchResult = MatchResult.Draw;
                changeState(MatchMetaStates.Conclussion);
            }

        }
        void match_OnPause()
        {
            changeState(MatchMetaStates.Pause);

        }
        #endregion

        #region GUI Event Handlers

        /// <summary>
        /// "resume" from the pause menu re-enters Match, which from Pause hides the menu and puts
        /// the ball back in play. "quit" is passed upward as "endplay" without changing phase.
        /// </summary>
        void ingameForm_OnNotification(string Message)
        {
            switch (Message)
            {
                case "resume":
                    changeState(MatchMetaStates.Match);
                    break;
                case "quit":
                    Notify("endplay");                    
                    break;
            }
        }

        /// <summary>
        /// Arrives when the goal form has finished disappearing. With goals3 and the local score
        /// now 3, LocalWins is recorded and the match concludes; at 2, play resumes from the
        /// LocalGoal state.
        /// </summary>
        void goalForm_OnNotification(string Message)
        {
            switch (Message)
            {
                case "LOCAL":
                    if (checkForGoalLimit(scoresForm.LocalScore))
                    {
                        matchResult = MatchResult.LocalWins;
                        changeState(MatchMetaStates.Conclussion);
                    }
                    else changeState(MatchMetaStates.Match);
                    break;

                case "VISITOR":
                    if (checkForGoalLimit(scoresForm.VisitorScore))
                    {
                        matchResult = MatchResult.VisitorsWins;
                        changeState(MatchMetaStates.Conclussion);
                    }
                    else changeState(MatchMetaStates.Match);
                    break;                    
            }
        }
        /// <summary>
        /// "EXIT" from the end form is forwarded as "back"; any other message is ignored.
        /// </summary>
        void endForm_OnNotification(string Message)
        {
            switch (Message)
            {
                case "EXIT":
                    Notify("back");
                    break;
            }
        }

        void introForm_OnNotification(string Message)
        {
            switch (Message)
            {
                case "START":
                    // Setting currentState directly makes the previous phase CelebratingLocalGoal,
                    // so the opening kickoff puts Match into LocalGoal, as after a local goal,
                    // instead of VisitorGoal. The fanfare is then cut and the in-game song begins.
                    currentState = MatchMetaStates.CelebratingLocalGoal;
                    changeState(MatchMetaStates.Match);
                    fanfareCue.Stop(AudioStopOptions.Immediate);
                    songCue.Play();
                    break;
            }
        }
        #endregion
    }
}
