// Stand-in for the Alrotec XEngine: a clock that plays key frames of controls forward or backward.
namespace Alrotec.XEngine.Screen.Controls
{
    public class ControlAnimator
    {
        #region Definitions

        public delegate void ControlAnimatorNotification();

        /// <summary>
        /// How near an end the clock counts as there, so that frame steps of 1/60 s meet the ends.
        /// </summary>
        private const float END_TOLERANCE = 0.0001f;

        #endregion

        #region Fields

        private float totalTime;
        private float clock;
        private float speed = 1;
        private bool finished;
        private List<ControlKeyFrame> keyFrames = new List<ControlKeyFrame>();

        #endregion

        #region Events

        public event ControlAnimatorNotification OnAnimationFinished;

        #endregion

        #region Properties

        /// <summary>
        /// The clock's rate; setting it arms the animator again, starting over from the end it has reached.
        /// </summary>
        public float Speed
        {
            get { return speed; }
            set
            {
                speed = value;
                if (speed > 0 && clock >= totalTime)
                    clock = 0;
                if (speed < 0 && clock <= 0)
                    clock = totalTime;
                finished = false;
                foreach (ControlKeyFrame keyFrame in keyFrames)
                    keyFrame.Rearm();
            }
        }

        #endregion

        #region Methods

        public ControlAnimator(float totalTime)
        {
            this.totalTime = totalTime;
        }

        public void AddKeyFrame(ControlKeyFrame keyFrame)
        {
            keyFrames.Add(keyFrame);
        }

        public void AddAlphaKeyFrame(TexturedTile control, float startTime, float endTime, float startAlpha, float endAlpha)
        {
            AddKeyFrame(new AlphaKeyFrame(control, startTime, endTime, startAlpha, endAlpha));
        }

        public void AddPositionKeyFrame(ScreenControl control, float startTime, float endTime, float startX, float endX, float startY, float endY)
        {
            AddKeyFrame(new PositionKeyFrame(control, startTime, endTime, startX, endX, startY, endY));
        }

        public void AddSizeKeyFrame(ScreenControl control, float startTime, float endTime, float startWidth, float endWidth, float startHeight, float endHeight)
        {
            AddKeyFrame(new SizeKeyFrame(control, startTime, endTime, startWidth, endWidth, startHeight, endHeight));
        }

        /// <summary>
        /// Moves the clock by the elapsed time times the speed and applies the key frames; reaching
        /// the end (or 0 when playing backward) raises OnAnimationFinished once.
        /// </summary>
        public void Animate(float elapsedTime)
        {
            if (finished)
                return;
            float step = elapsedTime * speed;
            float previousClock = clock;
            clock += step;
            bool reachedEnd = speed > 0 && clock >= totalTime - END_TOLERANCE;
            bool reachedStart = speed < 0 && clock <= END_TOLERANCE;
            if (reachedEnd)
                clock = totalTime;
            if (reachedStart)
                clock = 0;
            foreach (ControlKeyFrame keyFrame in keyFrames)
                keyFrame.Animate(previousClock, clock, step);
            if (reachedEnd || reachedStart)
            {
                finished = true;
                if (OnAnimationFinished != null)
                    OnAnimationFinished();
            }
        }

        #endregion
    }
}
