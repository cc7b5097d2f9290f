/*
 * Lets a player move a gamepad icon from the center to a local (left) or visitor (right) slot and
 * back, using the left thumbstick or the D-pad. Input arrives through the pad manager's
 * after-update event, which starts a move by putting the control into a transition state. The
 * owner's Update calls then run the matching ControlAnimator, and that animator's finished
 * callback settles the state and the chosen side. animatingFlag blocks new input from the start of
 * a move until its finish, and OnBeforePadChanged and OnAfterPadChanged bracket each move.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class PadControl: ScreenControl
    {
        /// <summary>
        /// The settled choice read by callers; None means the icon rests at the center.
        /// </summary>
        public enum Sides
        {
            Local=0,
            None=1,
            Visitor=2
        }

        /// <summary>
        /// Even values are transitions and odd values are rest positions. Only the four transition
        /// values make Update drive an animator.
        /// </summary>
        public enum SideStates
        { 
            FromCenterToLocal=0,
            Local=1,
            FromLocalToCenter=2,
            Center=3,
            FromCenterToVisitor=4,
            Visitor=5,
            FormVisitorToCenter=6
        }

        public delegate void PadControlEvent();

        public event PadControlEvent OnBeforePadChanged;
        public event PadControlEvent OnAfterPadChanged;


        private Sides sideChoosen = Sides.None;
        private SideStates currentState = SideStates.Center;

        /// <summary>
        /// Local sits left of center and visitor right of it, matching left input toward local and
        /// right input toward visitor.
        /// </summary>
        private int localXPosition = 350;
        private int visitorXPosition = 700;
        private int centerXPosition = 530;

      
        /// <summary>
        /// Used as the animation's duration, not as a rate: each keyframe runs from time 0 to this
        /// value.
        /// </summary>
        private float animationSpeed = 0.3f;
        /// <summary>
        /// Thumbstick X must pass this magnitude, in either direction, before it counts as a left
        /// or right push.
        /// </summary>
        private float thumbStickValue=0.45f;
        
        private GamePadManager padManager;
        private TexturedTile padTile;

        /// <summary>
        /// These flags only gate moves out of the center; a pad already on a side can always
        /// return.
        /// </summary>
        private bool canMoveToLocal=true;
        private bool canMoveToVisitor = true;

       
        public PadControl( string padAsset,GamePadManager padManager)
        {
            this.padManager = padManager;
            padManager.OnAfterPlayerPadUpdate += new AfterPlayerPadUpdate(padManager_OnAfterPlayerPadUpdate);
            padTile = new TexturedTile(padAsset, "Content\\Shaders\\GUI\\AlphaFactor");
            padTile.X = centerXPosition;

            AddChildControl(padTile);

            // There is one animator per side, each holding a single keyframe from center to that
            // side. changeState plays it forward with Speed 1 or backward with Speed -1, so both
            // trips share one path.
            localAnimator = new ControlAnimator(animationSpeed);
            localAnimator.AddPositionKeyFrame(padTile, 0f, animationSpeed, centerXPosition, localXPosition, 0, 0);
            localAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(localAnimator_OnAnimationFinished);

            visitorAnimator = new ControlAnimator(animationSpeed);
            visitorAnimator.AddPositionKeyFrame(padTile, 0f, animationSpeed, centerXPosition, visitorXPosition, 0, 0);
            visitorAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(visitorAnimator_OnAnimationFinished);
        }

        void padManager_OnAfterPlayerPadUpdate(Microsoft.Xna.Framework.Input.GamePadState state)
        {

            // Connection is checked before the animation guard, so the icon hides or reappears
            // even mid-move.
            padTile.Visible = padManager.State.IsConnected;

            // While a move runs, all stick and D-pad input is ignored. Only a finished callback or
            // Reset clears the flag.
            if (animatingFlag)
                return;

            switch (sideChoosen)
            {
                case Sides.None:

                    if (canMoveToLocal)

                        if (padManager.State.ThumbSticks.Left.X < (-thumbStickValue) || padManager.State.DPad.Left == ButtonState.Pressed)
                        {
                            changeState(SideStates.FromCenterToLocal);
                        }

                    // Both checks run in the same update. If input satisfies both, for example
                    // D-pad left and right together, OnBeforePadChanged fires twice and the
                    // visitor transition is the state that is kept.
                    if (canMoveToVisitor)

                        if (padManager.State.ThumbSticks.Left.X > thumbStickValue || padManager.State.DPad.Right == ButtonState.Pressed)
                        {
                            changeState(SideStates.FromCenterToVisitor);
                        }

                    break;
                case Sides.Local:

                    if (padManager.State.ThumbSticks.Left.X > thumbStickValue || padManager.State.DPad.Right == ButtonState.Pressed)
                    {
                        changeState(SideStates.FromLocalToCenter);
                    }

                    break;

                case Sides.Visitor:

                    if (padManager.State.ThumbSticks.Left.X < (-thumbStickValue) || padManager.State.DPad.Left == ButtonState.Pressed)
                    {
                        changeState(SideStates.FormVisitorToCenter);
                    }

                    break;
            }

        }


        ControlAnimator localAnimator;
        ControlAnimator visitorAnimator;

        bool animatingFlag = false;

        /// <summary>
        /// Transition states set the matching animator's direction, raise OnBeforePadChanged and
        /// lock input. Settled states (Center, Local, Visitor) match no case and are only stored.
        /// Either way currentState is overwritten, and Update and the finished callbacks read it.
        /// </summary>
        private void changeState(SideStates sideStates)
        {
            switch (sideStates)
            {
                case SideStates.FromCenterToLocal:
                    localAnimator.Speed = 1;
                    if (OnBeforePadChanged != null)
                        OnBeforePadChanged();
                    animatingFlag = true;
                    break;
                case SideStates.FromCenterToVisitor:
                    visitorAnimator.Speed = 1;
                    if (OnBeforePadChanged != null)
                        OnBeforePadChanged();
                    animatingFlag = true;
                    break;
                case SideStates.FormVisitorToCenter:
                    visitorAnimator.Speed = -1;
                    if (OnBeforePadChanged != null)
                        OnBeforePadChanged();
                    animatingFlag = true;
                    break;

                case SideStates.FromLocalToCenter:
                    localAnimator.Speed = -1;
                    if (OnBeforePadChanged != null)
                        OnBeforePadChanged();
                    animatingFlag = true;
                    break;
            }
            currentState = sideStates;
        }

        /// <summary>
        /// Maps the visitor transition that just ended to its resting state and side, then unlocks
        /// input and raises OnAfterPadChanged. The event fires even when currentState matches
        /// neither case.
        /// </summary>
        void visitorAnimator_OnAnimationFinished()
        {
            switch (currentState)
            {
                case SideStates.FormVisitorToCenter:
                    this.changeState(SideStates.Center);
                    sideChoosen = Sides.None;
                    break;
                case SideStates.FromCenterToVisitor:
                    this.changeState(SideStates.Visitor);
                    sideChoosen = Sides.Visitor;

                    break;
            }
            animatingFlag = false;

            if (OnAfterPadChanged != null)
                OnAfterPadChanged();
        }

        /// <summary>
        /// The local counterpart: FromLocalToCenter settles at Center with no side, and
        /// FromCenterToLocal settles at Local.
        /// </summary>
        void localAnimator_OnAnimationFinished()
        {

            switch (currentState)
            {
                case SideStates.FromLocalToCenter:
                    this.changeState(SideStates.Center);
                    sideChoosen = Sides.None;
                    break;
                case SideStates.FromCenterToLocal:
                    this.changeState(SideStates.Local);
                    sideChoosen = Sides.Local;

                    break;
            }
            animatingFlag = false;

            if (OnAfterPadChanged != null)
                OnAfterPadChanged();
        }




        public Sides SideChoosen
        {
            get { return sideChoosen; }
        }

        public float TileWidth
        {
            get { return padTile.Width; }
            set { padTile.Width = value; }
        }

        public float TileHeight
        {
            get { return padTile.Height; }
            set { padTile.Height = value; }
        }

        /// <summary>
        /// Changing the slot rebuilds the animator so its keyframe ends at the new X. The keyframe
        /// still starts at centerXPosition, and the new animator is given the same finished
        /// handler.
        /// </summary>
        public int LocalXPosition
        {
            get { return localXPosition; }
            set
            {
                localXPosition = value;
                localAnimator = new ControlAnimator(animationSpeed);
                localAnimator.AddPositionKeyFrame(padTile, 0f, animationSpeed, centerXPosition, localXPosition, 0, 0);
                localAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(localAnimator_OnAnimationFinished);
            }
        }

        /// <summary>
        /// Same rebuild as LocalXPosition, for the visitor animator and its handler.
        /// </summary>
        public int VisitorXPosition
        {
            get { return visitorXPosition; }
            set
            {
                visitorXPosition = value;
                visitorAnimator = new ControlAnimator(animationSpeed);
                visitorAnimator.AddPositionKeyFrame(padTile, 0f, animationSpeed, centerXPosition, visitorXPosition, 0, 0);
                visitorAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(visitorAnimator_OnAnimationFinished);
            }
        }

        public bool CanMoveToLocal
        {
            get { return canMoveToLocal; }
            set { canMoveToLocal = value; }
        }

        public bool CanMoveToVisitor
        {
            get { return canMoveToVisitor; }
            set { canMoveToVisitor = value; }
        }

        /// <summary>
        /// The animators are advanced only here, so a started move progresses only while the owner
        /// keeps calling this; in a settled state it does nothing.
        /// </summary>
        public void Update(float elapsedTime)
        {
            switch (currentState)
            {
                case SideStates.FromCenterToLocal:
                case SideStates.FromLocalToCenter:
                    localAnimator.Animate(elapsedTime);
                    break;

                case SideStates.FromCenterToVisitor:
                case SideStates.FormVisitorToCenter:
                    visitorAnimator.Animate(elapsedTime);
                    break;
            }
        }

        /// <summary>
        /// Reflects the pad's connection as of the last pad update, since the tile's visibility is
        /// set from IsConnected there.
        /// </summary>
        public bool Enabled
        {
            get { return padTile.Visible; }
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {

        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {

        }


        /// <summary>
        /// Snaps straight back to center with both sides allowed, without animating and without
        /// raising either event.
        /// </summary>
        public void Reset()
        {
            sideChoosen = Sides.None;
            currentState = SideStates.Center;
            padTile.X = centerXPosition;

            animatingFlag = false;

            canMoveToLocal = true;
            canMoveToVisitor = true;

        }
    }
}
