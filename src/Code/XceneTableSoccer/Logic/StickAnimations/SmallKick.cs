/*
 * Spins a stick through one full turn over the animation's TotalTime, then restores its starting
 * angle on the last frame.
 */
namespace Alrotec.XtremeTableSoccer.Logic.StickAnimations
{
    public class SmallKick : StickAnimation
    {
        private float prevValue;
        private float kickSpeed;

        public SmallKick(Stick stick)
            : base(stick, 0.85f)
        {
        }

        protected override void AnimateFirstFrame(Stick stick, double frameTime, double elapsedTime)
        {
            base.AnimateFirstFrame(stick, frameTime, elapsedTime);
            // Kept so the last frame can put the stick back exactly, whatever rounding the
            // per-frame steps built up.
            prevValue = stick.Turning;
            // Degrees per time unit for one 360-degree turn; a TotalTime of 0.85 would give about
            // 423.5.
            kickSpeed = (float)(360.0 / TotalTime);
        }

        protected override void Animate(Stick stick, double frameTime, double elapsedTime)
        {
            stick.Turning += (float)(kickSpeed * frameTime);

            // Wraps once past 360; a value of exactly 360 is kept.
            if (stick.Turning > 360f)
                stick.Turning -= 360f;
        }

        protected override void AnimateLastFrame(Stick stick, double frameTime, double elapsedTime)
        {
            base.AnimateLastFrame(stick, frameTime, elapsedTime);
            stick.Turning = prevValue;
        }
    }
}
