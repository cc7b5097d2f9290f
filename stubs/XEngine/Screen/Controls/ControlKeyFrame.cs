// Stand-in for the Alrotec XEngine: a change of a control between two times of its animator's clock.
namespace Alrotec.XEngine.Screen.Controls
{
    public abstract class ControlKeyFrame
    {
        #region Fields

        protected ScreenControl control;
        protected float startTime;
        protected float endTime;
        protected float localElapsedTime;
        private bool started;

        #endregion

        #region Methods

        public ControlKeyFrame(ScreenControl control, float startTime, float endTime)
        {
            this.control = control;
            this.startTime = startTime;
            this.endTime = endTime;
        }

        /// <summary>
        /// Applies the key frame at its local elapsed time; time is the animator's signed step.
        /// </summary>
        protected abstract void onAnimate(float time);

        protected virtual void onFirstFrame()
        {
        }

        /// <summary>
        /// The share of the key frame's span that has elapsed, 0 to 1.
        /// </summary>
        protected float Progress
        {
            get { return endTime > startTime ? localElapsedTime / (endTime - startTime) : 1; }
        }

        /// <summary>
        /// Applies the key frame when the clock's step from previousClock to clock touches its span.
        /// </summary>
        internal void Animate(float previousClock, float clock, float step)
        {
            if (Math.Max(previousClock, clock) < startTime || Math.Min(previousClock, clock) > endTime)
                return;
            localElapsedTime = Math.Clamp(clock, startTime, endTime) - startTime;
            if (!started)
            {
                started = true;
                onFirstFrame();
            }
            onAnimate(step);
        }

        internal void Rearm()
        {
            started = false;
        }

        #endregion
    }

    /// <summary>
    /// Fades a textured tile.
    /// </summary>
    internal class AlphaKeyFrame : ControlKeyFrame
    {
        private float startAlpha;
        private float endAlpha;

        public AlphaKeyFrame(TexturedTile control, float startTime, float endTime, float startAlpha, float endAlpha)
            : base(control, startTime, endTime)
        {
            this.startAlpha = startAlpha;
            this.endAlpha = endAlpha;
        }

        protected override void onAnimate(float time)
        {
            ((TexturedTile)control).AlphaFactor = startAlpha + (endAlpha - startAlpha) * Progress;
        }
    }

    /// <summary>
    /// Moves a control.
    /// </summary>
    internal class PositionKeyFrame : ControlKeyFrame
    {
        private float startX, endX, startY, endY;

        public PositionKeyFrame(ScreenControl control, float startTime, float endTime, float startX, float endX, float startY, float endY)
            : base(control, startTime, endTime)
        {
            this.startX = startX;
            this.endX = endX;
            this.startY = startY;
            this.endY = endY;
        }

        protected override void onAnimate(float time)
        {
            control.X = startX + (endX - startX) * Progress;
            control.Y = startY + (endY - startY) * Progress;
        }
    }

    /// <summary>
    /// Resizes a control.
    /// </summary>
    internal class SizeKeyFrame : ControlKeyFrame
    {
        private float startWidth, endWidth, startHeight, endHeight;

        public SizeKeyFrame(ScreenControl control, float startTime, float endTime, float startWidth, float endWidth, float startHeight, float endHeight)
            : base(control, startTime, endTime)
        {
            this.startWidth = startWidth;
            this.endWidth = endWidth;
            this.startHeight = startHeight;
            this.endHeight = endHeight;
        }

        protected override void onAnimate(float time)
        {
            control.Width = startWidth + (endWidth - startWidth) * Progress;
            control.Height = startHeight + (endHeight - startHeight) * Progress;
        }
    }
}
