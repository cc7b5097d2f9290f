/*
 * Owns one BigKick and one SmallKick for a stick and tracks which one is running. Both animations
 * report to the same two handlers: activation resets an animation and makes it current, and
 * finishing clears CurrentAnimation to null.
 */
namespace Alrotec.XtremeTableSoccer.Logic.StickAnimations
{
    public class AnimationPool
    {
        StickAnimation currentAnimation;

        BigKick bigKickAnimation;

        public BigKick BigKickAnimation
        {
            get { return bigKickAnimation; }
        }

        SmallKick smallKickAnimation;

        /// <summary>
        /// The setter only swaps the field; the constructor wires events only to the instances it
        /// creates.
        /// </summary>
        public SmallKick SmallKickAnimation
        {
            get { return smallKickAnimation; }
            set { smallKickAnimation = value; }
        }

        public StickAnimation CurrentAnimation
        {
            get { return currentAnimation; }
        }

        public AnimationPool(Stick stick)
        {
            bigKickAnimation = new BigKick(stick);
            bigKickAnimation.OnActivate += new StickAnimation.AnimationDelegate(OnActivate);
            bigKickAnimation.OnFinished += new StickAnimation.AnimationDelegate(OnFinished);

            smallKickAnimation = new SmallKick(stick);
            smallKickAnimation.OnActivate += new StickAnimation.AnimationDelegate(OnActivate);
            smallKickAnimation.OnFinished += new StickAnimation.AnimationDelegate(OnFinished);

        }

        /// <summary>
        /// Any finished animation empties the slot, because the sender is not compared with
        /// currentAnimation.
        /// </summary>
        void OnFinished(StickAnimation sender)
        {
            currentAnimation = null;
        }

        /// <summary>
        /// Reset runs before the animation becomes current, so each activation begins from its
        /// reset state.
        /// </summary>
        void OnActivate(StickAnimation sender)
        {
            sender.Reset();
            currentAnimation = sender;
        }


    }
}
