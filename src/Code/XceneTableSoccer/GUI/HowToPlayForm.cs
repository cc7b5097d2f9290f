/*
 * Shows a full-screen how-to-play image that plays one background keyframe forward on entry. It
 * then waits with a back tooltip shown, and plays the same keyframe backward when Back is pressed.
 * changeState sets the mode and the animator's direction, and Update advances the animator only in
 * Starting or Hiding. The animator's finish callback turns Starting into Waiting, or raises onBack
 * after Hiding.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Logic;
using Alrotec.XEngine.Screen;
using static Alrotec.XEngine.Screen.Controls.Form;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class HowToPlayForm : ScreenControl
    {
        public delegate void OptionsMenuNotification();
        /// <summary>
        /// Raised when the backward run finishes; the form stays in Hiding and visible until
        /// changeState(None) is called.
        /// </summary>
        public event OptionsMenuNotification onBack;

        public enum HowToPlayStates
        {
            None,
            Starting,
            Waiting,
            Hiding,
        }

        /// <summary>
        /// Defaults to None, the first enum value, so Update does nothing until changeState is
        /// called.
        /// </summary>
        private HowToPlayStates currentState;
        private TexturedTile Bg;
        private TexturedTile back;
        private ControlAnimator BgAnimator;


           
        public HowToPlayForm()
        {
            Bg = new TexturedTile("Content\\GUI\\HowToPlay\\howtoplay", "Content\\Shaders\\GUI\\TextureAlpha");
            Bg.X = 0f;
            Bg.Y = 0f;
            Bg.Width = 1280;
            Bg.Height = 720;
            this.AddChildControl(Bg);

            back = new TexturedTile("Content\\GUI\\Common\\nav_tooltip_back", "Content\\Shaders\\GUI\\TextureAlpha");
            back.Width = 310;
            back.Height = 118;
            back.X = 0f;
            // Uses the form's Height at construction; the tooltip does not follow later Height
            // changes.
            back.Y = this.Height - back.Height;
            back.Visible = false;
            this.AddChildControl(back);

            CreateControlAnimations();
        }



        public void OnKeyPress(FormKeys key)
        {
            switch (key)
            {
                // Back is handled in every state, so it can interrupt the intro; other keys are
                // ignored.
                case FormKeys.Back:
                    this.changeState(HowToPlayStates.Hiding);
                    break;
            }
        }

        public void Update( float elapsedTime)
        {
            switch (currentState)
            {
                case HowToPlayStates.Starting:
                    BgAnimator.Animate(elapsedTime);
                    break;
                // In Waiting and None the animator is not advanced, so the background holds its
                // last position.
                case HowToPlayStates.Waiting:
                    break;
                case HowToPlayStates.Hiding:
                    BgAnimator.Animate(elapsedTime);
                    break;
            }
        }

        private void CreateControlAnimations()
        {
            int WindowWidth = 1280;
            int WindowHeight = 720;
            BgAnimator = new ControlAnimator(1);
            BgAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(BgAnimator_OnAnimationFinished);
            createBgAnimation(WindowWidth, WindowHeight);

        }

        void BgAnimator_OnAnimationFinished()
        {
            // One handler serves both directions, so the state tells whether the finished run was
            // the intro or the exit.
            switch (currentState)
            {
                case HowToPlayStates.Starting:
                    changeState(HowToPlayStates.Waiting);
                    break;
                case HowToPlayStates.Hiding:
                    if (onBack != null) onBack();
                    break;

            }
        }

        private void createBgAnimation(int WindowWidth, int WindowHeight)
        {
            // A single position keyframe on Bg over times 0 to 1, with the window height among its
            // coordinates; Speed 1 plays it forward and -1 backward.
            BgAnimator.AddPositionKeyFrame(Bg, 0f, 1f, 0, 0, WindowHeight, 0);
        }

        public void changeState(HowToPlayStates state)
        {
            this.currentState = state;
            switch (currentState)
            {
                case HowToPlayStates.Starting:
                    BgAnimator.Speed = 1;

                    this.Visible = true;
                    break;
                case HowToPlayStates.Waiting:
                    this.back.Visible = true;
                    break;
                case HowToPlayStates.None:
                    this.Visible = false;
                    break;
                case HowToPlayStates.Hiding:
                    // Reversing the intro keyframe doubles as the exit animation.
                    BgAnimator.Speed = -1;
                    this.Visible = true;
                    this.back.Visible = false;
                    break;           

            }
        }

        /// <summary>
        /// Draws nothing of its own; the visible parts are the child tiles.
        /// </summary>
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }
    }
}
