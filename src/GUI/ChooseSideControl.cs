/*
 * Shows a side-selection screen where each of four gamepads is put on the home side, the visitor
 * side or neither, then reports the outcome through the OnButton event and SaveOptions. The
 * constructor builds the background, the titles, four PadControl rows and an OkCancelControl. It
 * wires every pad's change events to one handler that recounts the sides, caps each team and
 * decides whether OK is allowed. A ControlAnimator fades the side titles in and slides the title
 * and help tile, and formstate decides on each Update whether the animator runs or the pads are
 * updated. The owner calls Update every frame, forwards keys through KeyPress, calls Reset before
 * showing the screen again and reads the choices with SaveOptions.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class ChooseSideControl : ScreenControl
    {
        /// <summary>
        /// In Appearing and Dissapearing, Update drives the animator; the pads are only updated in
        /// ControlSelect.
        /// </summary>
        public enum QuickMatchStates { Appearing, ControlSelect, Dissapearing };

        private const int LAYOUT_CLIENT_WIDTH = 1280;
        private const int LAYOUT_CLIENT_HEIGHT = 720;
        /// <summary>
        /// Upper bound used in ChooseSideControl_OnAfterPadChanged: once this many enabled pads sit
        /// on one side, no pad may move to that side.
        /// </summary>
        private const int MAX_CONTROLLERS_BY_TEAM = 2;
        
        #region Visual Elements
        private TexturedTile Bg;

        private int padIconWidth = 193;
        private int padIconHeight = 126;

        private int padPositionY = 200;
        private int padPositionYSeparator = 100;
        /// <summary>
        /// Index 0 to 3 maps to the engine's PlayerOne to PlayerFour pads; SaveOptions and Update
        /// rely on this order when writing pad1 to pad4 and when toggling visibility.
        /// </summary>
        private PadControl[] pads = new PadControl[4];

        private TexturedTile home;
        private TexturedTile visitors;
        private TexturedTile title;

        private OkCancelControl helpTile;
        #endregion

        #region Animator Control

        private ControlAnimator quickMatchAnimator;
        /// <summary>
        /// Starts as Appearing, so the first Update calls play the intro animation before the pads
        /// are updated.
        /// </summary>
        private QuickMatchStates formstate = QuickMatchStates.Appearing;
        #endregion

        #region Abstract Methods Implemententationz
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {

        }
        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {

        }
        #endregion
               
        public ChooseSideControl()
        {
            

            Bg = new TexturedTile("Content\\GUI\\ChooseSide\\select_side_bg", "Content\\Shaders\\GUI\\TextureAlpha");
            Bg.DockMode = DockingModes.Center;
            Bg.Width = LAYOUT_CLIENT_WIDTH;
            Bg.Height = LAYOUT_CLIENT_HEIGHT;
            this.AddChildControl(Bg);

            title = new TexturedTile("Content\\GUI\\ChooseSide\\main_title", "Content\\Shaders\\GUI\\TextureAlpha");
            title.DockMode = DockingModes.Center;
            title.Height = 95;
            title.Width = 504;
            title.Y = -95;
            this.AddChildControl(title);


            home = new TexturedTile("Content\\GUI\\ChooseSide\\title_home", "Content\\Shaders\\GUI\\AlphaFactor");
            home.DockMode = DockingModes.Center;
            // Both side titles start fully transparent; the first keyframes in
            // CreateControlAnimators raise their alpha from 0 to 1.
            home.AlphaFactor = 0;
            home.Width = 291;
            home.Height = 68;
            home.X = 300;
            home.Y = 110;
            this.AddChildControl(home);

            visitors = new TexturedTile("Content\\GUI\\ChooseSide\\title_visitor", "Content\\Shaders\\GUI\\AlphaFactor");
            visitors.DockMode = DockingModes.Center;
            visitors.AlphaFactor = 0;
            visitors.Width = 291;
            visitors.Height = 68;
            visitors.X = 650;
            visitors.Y = 110;
            this.AddChildControl(visitors);




            // Each pad row spans the full layout width and sits 100 pixels below the previous one:
            // Y is 200, 300, 400 and 500 for pads 0 to 3.
            pads[0] = new PadControl("Content\\GUI\\GamePads\\gamepad1", Engine.Instance.InputManger.Pads.PlayerOne);
            pads[0].Width = LAYOUT_CLIENT_WIDTH;
            pads[0].Height = padIconHeight;
            pads[0].TileHeight = padIconHeight;
            pads[0].TileWidth = padIconWidth;
            pads[0].Y = padPositionY;
            pads[0].X = 0;
            // Every pad shares the same handlers, so a side change on any pad triggers a full
            // recount over all four.
            pads[0].OnAfterPadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnAfterPadChanged);
            pads[0].OnBeforePadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnBeforePadChanged);

            this.AddChildControl(pads[0]);

            pads[1] = new PadControl("Content\\GUI\\GamePads\\gamepad2", Engine.Instance.InputManger.Pads.PlayerTwo);
            pads[1].Width = LAYOUT_CLIENT_WIDTH;
            pads[1].Height = padIconHeight;
            pads[1].TileHeight = padIconHeight;
            pads[1].TileWidth = padIconWidth;
            pads[1].Y = padPositionY + padPositionYSeparator;
            pads[1].X = 0;
            pads[1].OnAfterPadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnAfterPadChanged);
            pads[1].OnBeforePadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnBeforePadChanged);
            this.AddChildControl(pads[1]);

            pads[2] = new PadControl("Content\\GUI\\GamePads\\gamepad3", Engine.Instance.InputManger.Pads.PlayerThree);
            pads[2].Width = LAYOUT_CLIENT_WIDTH;
            pads[2].Height = padIconHeight;
            pads[2].TileHeight = padIconHeight;
            pads[2].TileWidth = padIconWidth;
            pads[2].Y = padPositionY + (padPositionYSeparator * 2);
            pads[2].X = 0;
            pads[2].OnAfterPadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnAfterPadChanged);
            pads[2].OnBeforePadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnBeforePadChanged);
            this.AddChildControl(pads[2]);

            pads[3] = new PadControl("Content\\GUI\\GamePads\\gamepad4", Engine.Instance.InputManger.Pads.PlayerFour);
            pads[3].Width = LAYOUT_CLIENT_WIDTH;
            pads[3].Height = padIconHeight;
            pads[3].TileHeight = padIconHeight;
            pads[3].TileWidth = padIconWidth;
            pads[3].Y = padPositionY + (padPositionYSeparator * 3);
            pads[3].X = 0;
            pads[3].OnAfterPadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnAfterPadChanged);
            pads[3].OnBeforePadChanged += new PadControl.PadControlEvent(ChooseSideControl_OnBeforePadChanged);
            this.AddChildControl(pads[3]);


            helpTile = new OkCancelControl();
            helpTile.X = 50;
            helpTile.Y = -310;
            helpTile.DockMode = DockingModes.BottomRight;
            // OK starts disabled because no pad has chosen a side yet;
            // ChooseSideControl_OnAfterPadChanged enables it later.
            helpTile.CurrentState = OkCancelControl.ControlStates.AceptDenied;

            this.AddChildControl(helpTile);

            // Must run after the tiles above exist, since the keyframes take home, visitors, title
            // and helpTile as their targets.
            CreateControlAnimators();
        }

        void ChooseSideControl_OnBeforePadChanged()
        {
            
        }

        /// <summary>
        /// Recounts the sides after any pad change and derives both the per-team limits and the OK
        /// state from those counts, so no running totals have to stay in sync. Example: pads 0 and
        /// 2 on Local and pad 1 on Visitor give local 2 and visitor 1, so every pad gets
        /// CanMoveToLocal false and CanMoveToVisitor true, and OK becomes allowed.
        /// </summary>
        void ChooseSideControl_OnAfterPadChanged()
        {
            int local = 0;
            int visitor = 0;

            for (int i = 0; i < 4; i++)
            {
                // Only enabled pads count toward the team totals.
                if (pads[i].Enabled)
                {
                    if (pads[i].SideChoosen == PadControl.Sides.Local)
                    {
                        local++;
                    }

                    if (pads[i].SideChoosen == PadControl.Sides.Visitor)
                    {
                        visitor++;
                    }

                } 
            }

            for (int i = 0; i < 4; i++)
            {
                // The flags are set on all four pads, including those already on the full side.
                pads[i].CanMoveToLocal = local < MAX_CONTROLLERS_BY_TEAM;
                pads[i].CanMoveToVisitor = visitor < MAX_CONTROLLERS_BY_TEAM;
            }
            // One pad on either side is enough to allow OK; players on only one team pass this
            // check.
            if (local >= 1 || visitor >= 1)
            {

                helpTile.CurrentState = OkCancelControl.ControlStates.AceptAllowed;
            }
            else
            {
                helpTile.CurrentState = OkCancelControl.ControlStates.AceptDenied;
            }
        }

        //Creación de objetos Animadores.
        private void CreateControlAnimators()
        {
            // One shared animator drives the whole intro, and its completion event moves formstate
            // forward.
            quickMatchAnimator = new ControlAnimator(2);
            quickMatchAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(quickMatchAnimator_OnAnimationFinished);

            // Alpha keyframes fade the home and visitor titles in over the first time span, from 0
            // to 1.
            quickMatchAnimator.AddAlphaKeyFrame(home, 0, 1, 0, 1);
            quickMatchAnimator.AddAlphaKeyFrame(visitors, 0, 1, 0, 1);

            // Position keyframes then move the title and help tile over the span from 1 to 2;
            // helpTile's 50 and -310 match the X and Y the constructor gives it, and both tiles
            // end at a Y of 0.
            quickMatchAnimator.AddPositionKeyFrame(title, 1, 2, 400, 400, -95, 0);
            quickMatchAnimator.AddPositionKeyFrame(helpTile, 1, 2, 50, 50, -310, 0);
           
        }

        /// <summary>
        /// Finishing the forward pass opens pad selection. Finishing a Dissapearing pass returns to
        /// Appearing, which through changeState sets the animator speed back to 1 and resets the
        /// tile positions.
        /// </summary>
        void quickMatchAnimator_OnAnimationFinished()
        {
            if (formstate == QuickMatchStates.Appearing)
            {
                changeState(QuickMatchStates.ControlSelect);
            }
            else if(formstate == QuickMatchStates.Dissapearing)
            {
                changeState(QuickMatchStates.Appearing);
            }
        }


        /// <summary>
        /// Besides storing the state, Appearing sets the animator to run forward and moves the
        /// title and help tile back to their off-screen Y values, while Dissapearing sets a speed
        /// of -1. ControlSelect needs no setup here.
        /// </summary>
        public void changeState(QuickMatchStates newState)
        {
            formstate = newState;

            switch (formstate)
            {


                case QuickMatchStates.Appearing:
                    quickMatchAnimator.Speed = 1;

                    title.Y = -120;
                    helpTile.Y = -310;
                    break;
                case QuickMatchStates.Dissapearing:
                    quickMatchAnimator.Speed = -1;
                    break;
                
            }
        }


        /// <summary>
        /// Per-frame entry point: the state chooses between advancing the animation and updating
        /// the pads, so the pads are not updated until the intro has finished.
        /// </summary>
        public void Update(float elapsedTime)
        {
            switch (formstate)
            {
                case QuickMatchStates.Appearing:
                case QuickMatchStates.Dissapearing:
                    quickMatchAnimator.Animate(elapsedTime);
                    break;

                case QuickMatchStates.ControlSelect:
                    for (int i = 0; i < 4; i++)
                    {
                        pads[i].Update(elapsedTime);
                    }
                    break;
               
            }


            // Visibility follows each controller's connection on every frame, whatever the state,
            // so a pad unplugged during selection disappears from the screen.
            if (Engine.Instance.InputManger.Pads.PlayerOne.State.IsConnected)
                pads[0].Visible = true;
            else
                pads[0].Visible = false;

            if (Engine.Instance.InputManger.Pads.PlayerTwo.State.IsConnected)
                pads[1].Visible = true;
            else
                pads[1].Visible = false;

            if (Engine.Instance.InputManger.Pads.PlayerThree.State.IsConnected)
                pads[2].Visible = true;
            else
                pads[2].Visible = false;

            if (Engine.Instance.InputManger.Pads.PlayerFour.State.IsConnected)
                pads[3].Visible = true;
            else
                pads[3].Visible = false;
        }

        #region OnButtonEvents
        public event Form.FormNotificationDelegate OnButton;
        #endregion

        /// <summary>
        /// OK is raised only while helpTile shows AceptAllowed, that is, while at least one enabled
        /// pad has chosen a side; CANCEL is raised whatever the pads hold. Both need a subscriber
        /// on OnButton.
        /// </summary>
        public void KeyPress(Form.FormKeys key)
        {
            switch (key)
            {
                case Form.FormKeys.FORM_BUTTON_OK:
                    if (helpTile.CurrentState == OkCancelControl.ControlStates.AceptAllowed && OnButton != null)
                    {
                        OnButton("OK");
                    }
                    break;
                case Form.FormKeys.FORM_BUTTON_CANCEL:
                    if (OnButton != null)
                        OnButton("CANCEL");
                    break;
            }
        }

        #region Reset & Save Options
        /// <summary>
        /// Rebuilds all four controller slots from scratch. Every slot is first cleared to none,
        /// then pads 0 to 3 are read in order, and each pad on a side takes that side's first free
        /// slot, otherwise the second. Example: pads 1 and 3 on Local give localController1 pad2
        /// and localController2 pad4. SideChoosen is read for every pad, without checking Enabled.
        /// </summary>
        public void SaveOptions(MatchOptions matchOptions)
        {
            matchOptions.localController1 = MatchOptions.Controllers.none;
            matchOptions.localController2 = MatchOptions.Controllers.none;

            matchOptions.visitorController1 = MatchOptions.Controllers.none;
            matchOptions.visitorController2 = MatchOptions.Controllers.none;

            // Pad 0 is handled first, so its slots are still empty here and need no check.
            if (pads[0].SideChoosen == PadControl.Sides.Local)
                matchOptions.localController1 = MatchOptions.Controllers.pad1;
            if (pads[0].SideChoosen == PadControl.Sides.Visitor)
                matchOptions.visitorController1 = MatchOptions.Controllers.pad1;

            if (pads[1].SideChoosen == PadControl.Sides.Local)
            {
                if (matchOptions.localController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.localController1 = MatchOptions.Controllers.pad2;
                }
                else
                {
                    matchOptions.localController2 = MatchOptions.Controllers.pad2;

                }

            }
            if (pads[1].SideChoosen == PadControl.Sides.Visitor)
            {
                if (matchOptions.visitorController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.visitorController1 = MatchOptions.Controllers.pad2;
                }
                else
                {
                    matchOptions.visitorController2 = MatchOptions.Controllers.pad2;

                }
            }


            if (pads[2].SideChoosen == PadControl.Sides.Local)
            {
                if (matchOptions.localController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.localController1 = MatchOptions.Controllers.pad3;
                }
                else
                {
                    matchOptions.localController2 = MatchOptions.Controllers.pad3;

                }
            }
            if (pads[2].SideChoosen == PadControl.Sides.Visitor)
            {
                if (matchOptions.visitorController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.visitorController1 = MatchOptions.Controllers.pad3;
                }
                else
                {
                    matchOptions.visitorController2 = MatchOptions.Controllers.pad3;

                }
            }

            if (pads[3].SideChoosen == PadControl.Sides.Local)
            {
                if (matchOptions.localController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.localController1 = MatchOptions.Controllers.pad4;
                }
                else
                {
                    matchOptions.localController2 = MatchOptions.Controllers.pad4;

                }
            }
            if (pads[3].SideChoosen == PadControl.Sides.Visitor)
            {
                if (matchOptions.visitorController1 == MatchOptions.Controllers.none)
                {
                    matchOptions.visitorController1 = MatchOptions.Controllers.pad4;
                }
                else
                {
                    matchOptions.visitorController2 = MatchOptions.Controllers.pad4;
                }
            }
        }

        /// <summary>
        /// Returns the screen to its starting state for reuse: pad choices are cleared, OK is
        /// disabled again and changeState replays the intro from the start.
        /// </summary>
        public void Reset()
        {

            pads[0].Reset();
            pads[1].Reset();
            pads[2].Reset();
            pads[3].Reset();
            helpTile.CurrentState = OkCancelControl.ControlStates.AceptDenied;
            changeState(QuickMatchStates.Appearing);

        }
        #endregion
    }
}
