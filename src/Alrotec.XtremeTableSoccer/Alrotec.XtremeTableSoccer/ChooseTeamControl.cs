/*
 * Runs the team selection screen. It shows a background, a title and a help tile that a
 * ControlAnimator slides in, a TeamSelector, and one large logo per team, of which only the two
 * selected logos are shown when the control renders. LoadOptions first calls Reset to drop earlier
 * pad subscriptions, then hooks each configured local and visitor pad to its handler and picks a
 * random team for any side that has no controller. The pad handlers move the selector on
 * edge-triggered D-pad or stick input, and per-side wait timers, which Update counts down, limit
 * how often a side can move. KeyPress reports OK or CANCEL through OnButton, and SaveOptions
 * writes the chosen teams back into the MatchOptions.
 */
using System;
using Alrotec.XEngine;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Rendering;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Alrotec.XEngine.Input;
using Microsoft.Xna.Framework.Input;
using Alrotec.XtremeTableSoccer.Logic.Mods;
using Alrotec.XtremeTableSoccer.Logic;
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class ChooseTeamControl : ScreenControl
    {

        #region "Variables Globales "

        /// <summary>
        /// Full-screen background, sized to the control's 1280x720 in the constructor.
        /// </summary>
        private TexturedTile bg = null;
        /// <summary>
        /// Starts above the top edge at Y -115, and the quickMatchAnimator keyframe slides it down
        /// to Y 0.
        /// </summary>
        private TexturedTile title = null;
        /// <summary>
        /// Docked bottom-left and offset to Y -310 until the animator brings it to Y 0.
        /// </summary>
        private OkCancelControl helpTile = null;

        /// <summary>
        /// Holds one large logo per team, indexed the same way as Mod.IndexToTeam and the
        /// TeamSelector indices; a logo's X is set only in OnRender.
        /// </summary>
        private TexturedTile[] teamLogos = null;
        private TeamSelector teamSelector = null;

        /// <summary>
        /// Created on first use by chooseARandomOpponent and reused on later calls.
        /// </summary>
        private Random rm = null;

        /// <summary>
        /// Seconds a side must wait after an accepted move before its pad input is read again.
        /// </summary>
        private float waitTime = 0.25f;
        /// <summary>
        /// Remaining wait for the local side; both local pads share it, so a move on either pad
        /// blocks the other for waitTime.
        /// </summary>
        private float localWaitTime = 0;
        /// <summary>
        /// Remaining wait for the visitor side, shared by both visitor pads in the same way.
        /// </summary>
        private float visitorWaitTime = 0;

        #endregion

        #region "Control Animator"

        /// <summary>
        /// Has a 3-second timeline; only Update drives it, and only in the Appearing or
        /// Dissapearing state.
        /// </summary>
        private ControlAnimator quickMatchAnimator = null;
        public enum QuickMatchStates
        {
            Appearing,
            ControlSelect,
            Dissapearing
        }
        /// <summary>
        /// Current screen phase; changeState sets it, and Update and the animation-finished handler
        /// branch on it.
        /// </summary>
        private QuickMatchStates formstate = QuickMatchStates.Appearing;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Sets fixed sizes and start positions for every child, then builds the animator. The
        /// animator must exist before changeState runs, because changeState writes its Speed.
        /// </summary>
        public ChooseTeamControl()
        {
            Width = 1280;
            Height = 720;

            bg = new TexturedTile(@"Content\GUI\ChooseTeam\select_teams_bg", "Content\\Shaders\\GUI\\TextureAlpha");
            bg.Height = Height;
            bg.Width = Width;
            AddChildControl(bg);

            title = new TexturedTile(@"Content\GUI\ChooseTeam\select_team_main_title", "Content\\Shaders\\GUI\\TextureAlpha");
            title.Height = 115;
            title.Width = 527;
            title.Y = -115;
            AddChildControl(title);

            helpTile = new OkCancelControl();
            helpTile.X = 50;
            helpTile.Y = -310;
            helpTile.DockMode = DockingModes.DockBottomLeft;
            helpTile.CurrentState = OkCancelControl.ControlStates.AceptAllowed;
            AddChildControl(helpTile);

            teamSelector = new TeamSelector();
            teamSelector.X = 420;
            teamSelector.Y = 100;
            AddChildControl(teamSelector);


            //Creamos los logos
            teamLogos = new TexturedTile[Mod.HowManyTeams];
            for (int i = 0; i < Mod.HowManyTeams; i++)
            {
                // The logo texture path is the team's asset folder plus "\large", and every logo
                // starts hidden until OnRender picks two.
                teamLogos[i] = new TexturedTile(Mod.AssetFolder(Mod.IndexToTeam(i)) + @"\large", "Content\\Shaders\\GUI\\TextureAlpha");
                teamLogos[i].Visible = false;
                teamLogos[i].Y = 210;
                teamLogos[i].Width = 288;
                teamLogos[i].Height = 282;
                AddChildControl(teamLogos[i]);
            }

            CreateControlAnimators();
            changeState(QuickMatchStates.Appearing);
        }

        #endregion

        #region "Control Animators"

        private void CreateControlAnimators()
        {
            quickMatchAnimator = new ControlAnimator(3.0f);
            quickMatchAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(quickMatchAnimator_OnAnimationFinished);
            // From 2 to 3 seconds on the timeline, the title moves from Y -115 to 0 at X 365 and
            // the help tile moves from Y -310 to 0 at X 50, so both stay off screen for the first
            // two seconds.
            quickMatchAnimator.AddPositionKeyFrame(title, 2.0f, 3.0f, 365, 365, -115, 0);
            quickMatchAnimator.AddPositionKeyFrame(helpTile, 2.0f, 3.0f, 50, 50, -310, 0);
        }

        /// <summary>
        /// When the animation ends in Appearing, the screen moves to ControlSelect; when it ends in
        /// Dissapearing, the screen goes back to Appearing; in any other state nothing changes.
        /// </summary>
        void quickMatchAnimator_OnAnimationFinished()
        {
            if (formstate == QuickMatchStates.Appearing)
            {

                changeState(QuickMatchStates.ControlSelect);
                
            }
            else if (formstate == QuickMatchStates.Dissapearing)
            {
                changeState(QuickMatchStates.Appearing);
            }
        }

        /// <summary>
        /// Only sets the animator Speed and the start positions. ControlSelect changes nothing
        /// here, and once the screen is in ControlSelect, Update no longer advances the animator.
        /// </summary>
        public void changeState(QuickMatchStates newState)
        {
            formstate = newState;
            switch (formstate)
            {
                case QuickMatchStates.Appearing:
                    quickMatchAnimator.Speed = 2.0f;
                    title.Y = -125;
                    helpTile.Y = -310;
                    break;
                case QuickMatchStates.Dissapearing:
                    // The animation-finished handler later moves this state back to Appearing.
                    quickMatchAnimator.Speed = -2.0f;
                    break;
                case QuickMatchStates.ControlSelect:


                    break;
            }
        }

        #endregion

        #region "Métodos Protegidos "

        /// <summary>
        /// Hides every logo, then shows the local team's logo on the left at X 45 and the visitor's
        /// on the right at X 940. If both indices are equal, the single logo ends up at X 940
        /// because the visitor assignment runs last. Both indices must lie in 0..HowManyTeams-1, or
        /// the array access throws.
        /// </summary>
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < Mod.HowManyTeams; i++)
            {
                teamLogos[i].Visible = false;
            }
            teamLogos[teamSelector.LocalSelectedIndex].Visible = true;
            teamLogos[teamSelector.LocalSelectedIndex].X = 45;
            teamLogos[teamSelector.VisitorSelectedIndex].Visible = true;
            teamLogos[teamSelector.VisitorSelectedIndex].X = 940;
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }

        #endregion

        #region "EventHandler - OnButton"

        /// <summary>
        /// Raised by KeyPress with the string "OK" or "CANCEL".
        /// </summary>
        public event XEngine.Screen.Controls.Form.FormNotificationDelegate OnButton;


        #endregion

        #region "Método - KeyPress"

        /// <summary>
        /// Any key other than OK or Cancel is ignored, and nothing is raised when OnButton has no
        /// subscribers.
        /// </summary>
        public void KeyPress(XEngine.Screen.Controls.Form.FormKeys key)
        {
            switch (key)
            {
                case XEngine.Screen.Controls.Form.FormKeys.OK:
                    {
                        if (OnButton != null)
                        {
                            OnButton("OK");
                        }
                    }
                    break;
                case XEngine.Screen.Controls.Form.FormKeys.Cancel:
                    {
                        if (OnButton != null)
                        {
                            OnButton("CANCEL");
                        }
                    }
                    break;
            }
        }

        #endregion

        #region "Método - Update"

        /// <summary>
        /// Advances the animator only while the screen is appearing or disappearing, then counts
        /// both sides' waits down and clamps them at 0, so a long frame never leaves a negative
        /// remainder.
        /// </summary>
        public void Update(float elapsedTime)
        {
            switch (formstate)
            {
                case QuickMatchStates.Appearing:
                case QuickMatchStates.Dissapearing:
                    quickMatchAnimator.Animate(elapsedTime);
                    break;
            }

            visitorWaitTime -= elapsedTime;
            if (visitorWaitTime < 0) visitorWaitTime = 0;
            localWaitTime -= elapsedTime;
            if (localWaitTime < 0) localWaitTime = 0;
        }

        #endregion

        //******* Game SetUp *******//

        #region Enable Controls

        public void LoadOptions(MatchOptions matchOptions)
        {
            // Reset removes earlier subscriptions from all four pads first, so calling LoadOptions
            // again does not make one pad fire the same handler twice.
            Reset();

            #region Local Mappings

            // Each side can have up to two pads. The first local pad is wired to
            // Local_OnAfterPlayerPadUpdate and the second to Local2_OnAfterPlayerPadUpdate; a
            // controller of none subscribes nothing.
            switch (matchOptions.localController1)
            {
                case MatchOptions.Controllers.pad1:
                    Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad2:
                    Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad3:
                    Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad4:
                    Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local_OnAfterPlayerPadUpdate);
                    break;
            }

            switch (matchOptions.localController2)
            {
                case MatchOptions.Controllers.pad1:
                    Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad2:
                    Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad3:
                    Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad4:
                    Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Local2_OnAfterPlayerPadUpdate);
                    break;
            }
            #endregion

            #region Visitor Mappings

            switch (matchOptions.visitorController1)
            {
                case MatchOptions.Controllers.pad1:
                    Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad2:
                    Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad3:
                    Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad4:
                    Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor_OnAfterPlayerPadUpdate);
                    break;
            }

            switch (matchOptions.visitorController2)
            {
                case MatchOptions.Controllers.pad1:
                    Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad2:
                    Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad3:
                    Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor2_OnAfterPlayerPadUpdate);
                    break;
                case MatchOptions.Controllers.pad4:
                    Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(Visitor2_OnAfterPlayerPadUpdate);
                    break;
            }

            #endregion

            // Runs after the mappings and uses the selector's current indices to avoid giving both
            // sides the same team.
            chooseARandomOpponent(matchOptions);
        }

        /// <summary>
        /// For each side with no controller at all, picks index (int)(NextDouble() * HowManyTeams),
        /// which lies in 0..HowManyTeams-1, and adds one modulo the team count if it equals the
        /// other side's index. With 8 teams, NextDouble 0.6 gives 4.8 and index 4; if the local
        /// side is also on 4, the visitor becomes 5, and a pick of 7 against a local 7 wraps to 0.
        /// The visitor is picked first, so when both sides are CPU the local pick is compared with
        /// the new visitor pick.
        /// </summary>
        private void chooseARandomOpponent(MatchOptions matchOptions)
        {
            if (rm == null) rm = new Random();
            if (matchOptions.visitorController1 == MatchOptions.Controllers.none && matchOptions.visitorController2 == MatchOptions.Controllers.none)
            {
                //El visitor es el CPU!!!
                int index = (int)((rm.NextDouble() * Mod.HowManyTeams));
                teamSelector.VisitorSelectedIndex = index;
                if (teamSelector.LocalSelectedIndex == teamSelector.VisitorSelectedIndex)
                {
                    teamSelector.VisitorSelectedIndex = (teamSelector.VisitorSelectedIndex + 1) % Mod.HowManyTeams;
                }
            }

            if (matchOptions.localController1 == MatchOptions.Controllers.none && matchOptions.localController2 == MatchOptions.Controllers.none)
            {
                //El local es el CPU!!!
                int index = (int)((rm.NextDouble() * Mod.HowManyTeams));
                teamSelector.LocalSelectedIndex = index;
                if (teamSelector.LocalSelectedIndex == teamSelector.VisitorSelectedIndex)
                {
                    teamSelector.LocalSelectedIndex = (teamSelector.LocalSelectedIndex + 1) % Mod.HowManyTeams;
                }
            }
        }

        /// <summary>
        /// Skips a packet whose PacketNumber matches the last processed one, and skips everything
        /// while the local wait runs; in both cases localPreviousState is not updated, so edges are
        /// judged against the last packet actually processed. A direction fires only on a change:
        /// the D-pad going from released to pressed, or the left stick crossing 0.85 outward. For
        /// example, stick X moving from -0.5 to -0.9 moves left, but moving from -0.9 to -0.95 does
        /// not. Each move restarts the wait, and several directions can fire from one packet.
        /// </summary>
        void Local_OnAfterPlayerPadUpdate(GamePadState state)
        {
            if (state.PacketNumber == localPreviousState.PacketNumber) return;
            if (localWaitTime > 0) return;//No aceptamos inputs antes de que se cumpla el WaitTime

            if ((state.DPad.Left == ButtonState.Pressed && localPreviousState.DPad.Left == ButtonState.Released) ||
                (state.ThumbSticks.Left.X < -0.85 && localPreviousState.ThumbSticks.Left.X > -0.85))//LeftAction!!!
            {
                teamSelector.LocalMoveLeft();
                localWaitTime = waitTime;
            }

            if ((state.DPad.Right == ButtonState.Pressed && localPreviousState.DPad.Right == ButtonState.Released) ||
                (state.ThumbSticks.Left.X > 0.85 && localPreviousState.ThumbSticks.Left.X < 0.85))//RightAction!!!
            {
                teamSelector.LocalMoveRight();
                localWaitTime = waitTime;
            }

            if ((state.DPad.Up == ButtonState.Pressed && localPreviousState.DPad.Up == ButtonState.Released) ||
                (state.ThumbSticks.Left.Y > 0.85 && localPreviousState.ThumbSticks.Left.Y < 0.85))//UpAction!!!
            {
                teamSelector.LocalMoveUp();
                localWaitTime = waitTime;
            }

            if ((state.DPad.Down == ButtonState.Pressed && localPreviousState.DPad.Down == ButtonState.Released) ||
                (state.ThumbSticks.Left.Y < -0.85 && localPreviousState.ThumbSticks.Left.Y > -0.85))//DownAction!!!
            {
                teamSelector.LocalMoveDown();
                localWaitTime = waitTime;
            }

            // Saved only for processed packets, as the base for the next edge test.
            localPreviousState = state;
        }

        /// <summary>
        /// Works like the local handler but drives the visitor selection, using
        /// visitorPreviousState and visitorWaitTime.
        /// </summary>
        void Visitor_OnAfterPlayerPadUpdate(GamePadState state)
        {
            if (state.PacketNumber == visitorPreviousState.PacketNumber) return;
            if (visitorWaitTime > 0) return;//No aceptamos inputs antes de que se cumpla el WaitTime
            if ((state.DPad.Left == ButtonState.Pressed && visitorPreviousState.DPad.Left == ButtonState.Released) ||
                (state.ThumbSticks.Left.X < -0.85f && visitorPreviousState.ThumbSticks.Left.X > -0.85))//LeftAction!!!
            {
                teamSelector.VisitorMoveLeft();
                visitorWaitTime = waitTime;
            }

            if ((state.DPad.Right == ButtonState.Pressed && visitorPreviousState.DPad.Right == ButtonState.Released) ||
                (state.ThumbSticks.Left.X > 0.85f && visitorPreviousState.ThumbSticks.Left.X < 0.85))//RightAction!!!
            {
                teamSelector.VisitorMoveRight();
                visitorWaitTime = waitTime;
            }

            if ((state.DPad.Up == ButtonState.Pressed && visitorPreviousState.DPad.Up == ButtonState.Released) ||
                (state.ThumbSticks.Left.Y > 0.85f && visitorPreviousState.ThumbSticks.Left.Y < 0.85))//UpAction!!!
            {
                teamSelector.VisitorMoveUp();
                visitorWaitTime = waitTime;
            }

            if ((state.DPad.Down == ButtonState.Pressed && visitorPreviousState.DPad.Down == ButtonState.Released) ||
                (state.ThumbSticks.Left.Y < -0.85f && visitorPreviousState.ThumbSticks.Left.Y > -0.85))//DownAction!!!
            {
                teamSelector.VisitorMoveDown();
                visitorWaitTime = waitTime;
            }

            visitorPreviousState = state;
        }

        /// <summary>
        /// Lets a second local pad reuse the local handler. It swaps in that pad's own previous
        /// state for the call and restores the first pad's state afterwards, so each pad's edges
        /// are judged against its own history while the wait stays shared.
        /// </summary>
        void Local2_OnAfterPlayerPadUpdate(GamePadState state)
        {
            GamePadState firstPadPreviousState = localPreviousState;
            localPreviousState = local2PreviousState;
            Local_OnAfterPlayerPadUpdate(state);
            local2PreviousState = localPreviousState;
            localPreviousState = firstPadPreviousState;
        }

        /// <summary>
        /// Applies the same state swap for the second visitor pad.
        /// </summary>
        void Visitor2_OnAfterPlayerPadUpdate(GamePadState state)
        {
            GamePadState firstPadPreviousState = visitorPreviousState;
            visitorPreviousState = visitor2PreviousState;
            Visitor_OnAfterPlayerPadUpdate(state);
            visitor2PreviousState = visitorPreviousState;
            visitorPreviousState = firstPadPreviousState;
        }




        #endregion

        #region Save Settings
        /// <summary>
        /// Converts the selector's indices back to teams with Mod.IndexToTeam, the same mapping
        /// used to build the logos.
        /// </summary>
        public void SaveOptions(MatchOptions matchOptions)
        {
            matchOptions.localTeam = Mod.IndexToTeam(teamSelector.LocalSelectedIndex);
            matchOptions.visitorTeam = Mod.IndexToTeam(teamSelector.VisitorSelectedIndex);
        }
        #endregion

        /// <summary>
        /// One saved state per pad slot; each starts as a default GamePadState, which serves as the
        /// edge-detection base before any packet has been processed.
        /// </summary>
        private GamePadState localPreviousState = new GamePadState();
        private GamePadState visitorPreviousState = new GamePadState();
        private GamePadState local2PreviousState = new GamePadState();
        private GamePadState visitor2PreviousState = new GamePadState();

        /// <summary>
        /// Unsubscribes every handler from all four pads, whichever pads they were attached to. Any
        /// exception is caught and discarded, so Reset does not throw to its caller.
        /// </summary>
        internal void Reset()
        {
            try
            {
                Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate -= Local_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate -= Local_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate -= Local_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate -= Local_OnAfterPlayerPadUpdate;

                Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate -= Visitor_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate -= Visitor_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate -= Visitor_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate -= Visitor_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate -= Local2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate -= Local2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate -= Local2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate -= Local2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerOne.OnAfterPlayerPadUpdate -= Visitor2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerTwo.OnAfterPlayerPadUpdate -= Visitor2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerThree.OnAfterPlayerPadUpdate -= Visitor2_OnAfterPlayerPadUpdate;
                Engine.Instance.InputManger.Pads.PlayerFour.OnAfterPlayerPadUpdate -= Visitor2_OnAfterPlayerPadUpdate;
            }
            catch (Exception)
            { }
        }



    }
}
