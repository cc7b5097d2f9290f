/*
 * Plays a goal celebration. The scoring team's large logo is animated in, held, animated out, and
 * then a "LOCAL" or "VISITOR" notification reports which side scored. StartCelebration picks the
 * visible logo and enters Appearing. OnUpdate advances the shared ControlAnimator only while the
 * form is appearing or disappearing. The animator's finished event moves Appearing to Waiting and
 * Dissapearing to None, and the do* overrides switch the "Camera" rotation on while appearing and
 * off in None.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Logic;
using Microsoft.Xna.Framework;
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.Logic;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class InGameGoalForm : Controls.InGameForm
    {
        #region Fields

        private TexturedTile localLogo;
        private TexturedTile vistorLogo;
        private ControlAnimator goalAnimator;
        /// <summary>
        /// Side passed to the last StartCelebration call; it is read when the disappearing
        /// animation ends to choose the notification text.
        /// </summary>
        private Sides celebratingSide;
        
        #endregion

        #region Constructors

        public InGameGoalForm(string localLogoAsset, string visitorLogoAsset, string titleAsset, float titleWidth, float titleHeight)
            : base(titleAsset, titleWidth, titleHeight)
        {
            
            // The team folder gets "\large" appended, so Content\Teams\TBL becomes
            // Content\Teams\TBL\large.
            localLogo = new TexturedTile(localLogoAsset + "\\large", "Content\\Shaders\\GUI\\AlphaFactor");
            localLogo.Width = 288;
            localLogo.Height = 282;
            AddChildControl(localLogo);

            vistorLogo = new TexturedTile(visitorLogoAsset + "\\large", "Content\\Shaders\\GUI\\AlphaFactor");
            vistorLogo.Width = 288;
            vistorLogo.Height = 282;
            AddChildControl(vistorLogo);

            // Both logos get identical keyframes on one animator, so the logo StartCelebration
            // leaves visible plays the shared motion. The size track ends at 288 by 282, the Width
            // and Height set above, and alpha rises from 0 to 1.
            goalAnimator = new ControlAnimator(1.5f);
            goalAnimator.AddSizeKeyFrame(localLogo, 0, 1, 1280, 288, 720, 282);
            goalAnimator.AddPositionKeyFrame(localLogo, 0, 1, 0, 496, 0, 96);
            goalAnimator.AddAlphaKeyFrame(localLogo, 0, 1, 0, 1);

            goalAnimator.AddSizeKeyFrame(vistorLogo, 0, 1, 1280, 288, 720, 282);
            goalAnimator.AddPositionKeyFrame(vistorLogo, 0, 1, 0, 496, 0, 96);
            goalAnimator.AddAlphaKeyFrame(vistorLogo, 0, 1, 0, 1);

            goalAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(goalAnimator_OnAnimationFinished);

            changeState(IngameFormStates.None);
        }

        #endregion

        #region Methods

        private void goalAnimator_OnAnimationFinished()
        {
            switch (formState)
            {
                case IngameFormStates.Appearing: changeState(IngameFormStates.Waiting); break;
                case IngameFormStates.Dissapearing:
                    switch (celebratingSide)
                    {
                        // The notification is sent before the state drops to None, so the listener
                        // runs while the form is still in Dissapearing.
                        case Sides.Visitor:Notify("VISITOR");break;
                        case Sides.Local: Notify("LOCAL"); break;
                    }  
                    changeState(IngameFormStates.None);
                    break;
            }
        }

        /// <summary>
        /// Local shows only the local logo and Visitor only the visitor logo. For any other side
        /// value neither logo is visible.
        /// </summary>
        public void StartCelebration(Sides side)
        {
            celebratingSide = side;
            localLogo.Visible = (side == Sides.Local);
            vistorLogo.Visible = (side == Sides.Visitor);
            
            changeState(IngameFormStates.Appearing);
        }

        /// <summary>
        /// In Waiting and None the animator is not advanced, so the logo stays where the animation
        /// left it.
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            switch (formState)
            {
                case IngameFormStates.Appearing:
                case IngameFormStates.Dissapearing:
                    goalAnimator.Animate(elapsedTime);
                    break;
            }
        }

        #endregion

        #region Handlers for overriden methods

        public override void doAppearing()
        {
            // Speed 1 runs the keyframes forward; doDissapearing reuses the same animator with
            // Speed -1.
            goalAnimator.Speed = 1;

            IngameCamera cam = (IngameCamera)Engine.Instance.LogicManager.GetLogicObject("Camera");
            cam.EnableRotation = true;
        }
        public override void doDissapearing()
        {
            goalAnimator.Speed = -1;
        }
        public override void doWaiting()
        {
        }
        public override void doNone()
        {
            // Unlike doAppearing, the camera lookup is null-checked here, so entering None works
            // even when no "Camera" logic object is registered.
            IngameCamera cam = (IngameCamera)Engine.Instance.LogicManager.GetLogicObject("Camera");
            if (cam != null)
            {
                cam.EnableRotation = false;
            }

        }
        #endregion
    }
}
