/*
 * Spins a stick through one full turn over the animation's TotalTime, then puts it back where it
 * started.
 */
namespace Alrotec.XtremeTableSoccer.Logic.StickAnimations
{
    public class BigKick : StickAnimation
    {
        float prevValue;
        float kickSpeed;

        public BigKick(Stick stick)
            : base(stick, 0.35f) { }

        protected override void AnimateFirstFrame(Stick stick, double frameTime, double elapsedTime)
        {
            base.AnimateFirstFrame(stick, frameTime, elapsedTime);
            prevValue = stick.Turning;
            // A full turn spread over TotalTime; if TotalTime is 0.35, this is about 1028.6 per
            // unit of time.
            kickSpeed = (float)(360.0 / TotalTime);
        }

        protected override void Animate(Stick stick, double frameTime, double elapsedTime)
        {
            stick.Turning += (float)(kickSpeed * frameTime);
            if (stick.Turning > 360)
                stick.Turning -= 360;
        }

        protected override void AnimateLastFrame(Stick stick, double frameTime, double elapsedTime)
        {
            base.AnimateLastFrame(stick, frameTime, elapsedTime);
            // Restoring the saved value means the stick ends exactly where it began, whatever the
            // summed frame times added.
            stick.Turning = prevValue;
        }
    }
}
