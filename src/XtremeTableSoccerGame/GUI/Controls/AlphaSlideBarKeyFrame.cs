/*
 * Fades a SlideBar's AlphaFactor linearly from startAlpha to endAlpha across the keyframe's time
 * span. onFirstFrame works out a per-second rate from that span. onAnimate then turns the rate and
 * the base class's localElapsedTime into the current alpha and pushes it into the bar.
 */
using Alrotec.XtremeTableSoccer.GUI;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class AlphaSlideBarKeyFrame : ControlKeyFrame
    {
        private float startAlpha;
        private float endAlpha;
        
        private float currentAlphaValue;
        private float _alphaIncPerSec;

        public float StartAlpha
        {
            get { return startAlpha; }
            set { startAlpha = value; }
        }

        public float EndAlpha
        {
            get { return endAlpha; }
            set { endAlpha = value; }
        }

        public AlphaSlideBarKeyFrame(SlideBar controlToAnimate, float startTime, float endTime, float startAlpha, float endAlpha)
            :base(controlToAnimate, startTime, endTime)
        {
            this.startAlpha = startAlpha;
            this.endAlpha = endAlpha;
        }

       
        /// <summary>
        /// A positive time counts forward from startAlpha. Otherwise the value counts back from
        /// endAlpha, using the time left before endTime. Until onFirstFrame has run, the rate is 0.
        /// </summary>
        protected override void onAnimate(float time)
        {
            if (time > 0)
            {
                currentAlphaValue = startAlpha + (_alphaIncPerSec * localElapsedTime);
            }
            else
            {
                currentAlphaValue = endAlpha - (_alphaIncPerSec * (endTime - localElapsedTime));
            }

            (control as SlideBar).AlphaFactor = currentAlphaValue;
        }

        protected override void onFirstFrame()
        {
            base.onFirstFrame();

            // With alphas 0 to 1 and times 0 to 0.5, the rate is 2, so 0.25 elapsed gives an alpha
            // of 0.5. startTime and endTime must differ.
            _alphaIncPerSec = (endAlpha - startAlpha) / (endTime - startTime);
        }
    }
}
