/*
 * Abstract base for short in-game banners. Two door panels slide in from opposite sides while a
 * title image shrinks from full screen to the centre and fades in. The banner then stays for
 * WaitTime seconds, the same animation runs in reverse, and the form hides itself. Derived forms
 * react through the four abstract do* hooks, which changeState calls before formState takes the
 * new value, and they start the sequence by calling changeState with Appearing.
 * createFirstControls runs at the very start of the constructor, so any controls a subclass adds
 * there are added before the doors and the title.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Screen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using XEngine = Alrotec.XEngine.Engine;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public abstract class InGameForm : Form
    {
        public enum IngameFormStates
        {
            None,
            Appearing,
            Waiting,
            Dissapearing
        }

        public enum Sides
        {
            Local,
            Visitor
        }

        private string leftAsset = @"Content\GUI\InGame\goal\goal_door_left";
        private string rightAsset = @"Content\GUI\InGame\goal\goal_door_right";

        private TexturedTile doorLeft;
        private TexturedTile doorRight;
        private TexturedTile doorTile;

        private float titleWidth;
        private float titleHeight;

        private ControlAnimator doorAnimator;

        /// <summary>
        /// Protected so that subclasses can read the current phase; change it only through
        /// changeState, so the hooks and the animator speed stay in step.
        /// </summary>
        protected IngameFormStates formState = IngameFormStates.None;

        public InGameForm(string titleAsset, float titleWidth, float titleHeight)
            : base()
        {
            // A virtual call from the base constructor: the override runs after the subclass's
            // field initializers but before its own constructor body.
            createFirstControls();
            doorLeft = new TexturedTile(leftAsset, @"Content\Shaders\GUI\TextureAlpha");
            doorLeft.Width = 742;
            doorLeft.Height = 331;
            doorLeft.Y = 200;
            // Starts fully off the left edge (X = -742 with a width of 742); the right door
            // likewise starts at 2046, beyond the 1280-wide screen.
            doorLeft.X = -742;
            base.AddChildControl(doorLeft);

            doorRight = new TexturedTile(rightAsset, @"Content\Shaders\GUI\TextureAlpha");
            doorRight.Width = 766;
            doorRight.Height = 331;
            doorRight.Y = 200;
            doorRight.X = 2046;
            base.AddChildControl(doorRight);

            doorTile = new TexturedTile(titleAsset, @"Content\Shaders\GUI\AlphaFactor");
            doorTile.Width = titleWidth;
            this.titleWidth = titleWidth;
            doorTile.Height = titleHeight;
            this.titleHeight = titleHeight;

            doorTile.Y = 200;
            doorTile.AlphaFactor = 0f;
            base.AddChildControl(doorTile);

            doorAnimator = new ControlAnimator(1.5f);
            // The right door slides from 2046 to 514 in the first span (0 to 0.5), ending flush
            // with the right edge since 514 + 766 = 1280; the left door then slides from -742 to 0
            // in the next span (0.5 to 1).
            doorAnimator.AddPositionKeyFrame(doorRight, 0f, 0.5f, 2046, 514, 200, 200);
            doorAnimator.AddPositionKeyFrame(doorLeft, 0.5f, 1f, -742, 0, 200, 200);
            // The title shrinks from 1280 × 720 to its own size while moving to the centre, 30
            // pixels above the middle. Width and height are cast to int before halving, so a 400 ×
            // 200 title ends at X 640 − 200 = 440 and Y 360 − 100 − 30 = 230.
            doorAnimator.AddSizeKeyFrame(doorTile, 0.3f, 1.2f, 1280, (int)titleWidth, 720, (int)titleHeight);
            doorAnimator.AddPositionKeyFrame(doorTile, 0.3f, 1.2f, 0, 640 - (int)titleWidth / 2, 0, 360 - (int)titleHeight / 2 - 30);
            doorAnimator.AddAlphaKeyFrame(doorTile, 0.5f, 1f, 0f, 1f);
            doorAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(doorAnimator_OnAnimationFinished);
        }

        protected virtual void createFirstControls()
        {
            
        }

        private void doorAnimator_OnAnimationFinished()
        {
            // The forward run ends in Waiting; the reverse run ends in None, which OnUpdate turns
            // into a hidden form.
            switch (formState)
            {
                case IngameFormStates.Appearing:
                    changeState(IngameFormStates.Waiting);
                    break;
                case IngameFormStates.Dissapearing:
                    changeState(IngameFormStates.None);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The hook for the new state runs while formState still holds the old state; formState is
        /// updated afterwards.
        /// </summary>
        protected void changeState(IngameFormStates newState)
        {
            switch (newState)
            {
                case IngameFormStates.Appearing:
                    // Positive speed plays the door key frames forward; Dissapearing uses -1 to
                    // play them back to the off-screen start positions.
                    doorAnimator.Speed = 1f;
                    doAppearing();
                    break;
                case IngameFormStates.Dissapearing:
                    doorAnimator.Speed = -1f;
                    doDissapearing();
                    break;
                case IngameFormStates.Waiting:
                    doWaiting();
                    break;
                case IngameFormStates.None:
                    doNone();
                    break;
                default:
                    break;
            }
            formState = newState;
        }

        public abstract void doAppearing();
        public abstract void doDissapearing();
        public abstract void doWaiting();
        public abstract void doNone();

        private float waitTime = 2f;
        protected float WaitTime
        {
            get { return waitTime; }
            set { waitTime = value; }
        }

        /// <summary>
        /// Seconds spent in Waiting so far; it is reset to zero when the wait ends.
        /// </summary>
        private float normalTime = 0f;
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            switch (formState)
            {
                case IngameFormStates.Appearing:
                    doorAnimator.Animate(elapsedTime);
                    base.Visible = true;
                    break;
                case IngameFormStates.Dissapearing:
                    doorAnimator.Animate(elapsedTime);
                    base.Visible = true;
                    break;
                case IngameFormStates.Waiting:
                    // The form leaves only when the total strictly exceeds WaitTime. With the
                    // default of 2 and 0.5-second frames, the total of 2.0 after four frames is
                    // not enough, and the fifth frame (2.5) starts the reverse run.
                    normalTime += elapsedTime;
                    if (normalTime > waitTime)
                    {
                        normalTime = 0;
                        changeState(IngameFormStates.Dissapearing);
                    }
                    base.Visible = true;
                    break;
                case IngameFormStates.None:
                    // None is the only state that hides the form; the other states force it
                    // visible on every update.
                    base.Visible = false;
                    break;
                default:
                    break;
            }
        }
    }
}
