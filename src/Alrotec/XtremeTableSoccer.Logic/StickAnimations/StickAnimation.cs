using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XtremeTableSoccer.Logic.BallDecorations;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.Logic.StickAnimations
{
    /// <summary>
    /// Desemnează o animaţie care este legată de stickuri
    /// şi rulează odată.
    /// </summary>
    public abstract class StickAnimation
    {
        #region Fields

        /// <summary>
        /// Timpul totalu al animaţiei.
        /// </summary>
        private double totalTime;

        /// <summary>
        /// Timpul scurs de la activarea animaţiei.
        /// </summary>
        private double elapsedTime;

        /// <summary>
        /// Dacă acest obiect s-a animat o singură dată.
        /// </summary>
        private bool animatedOnce = false;

        /// <summary>
        /// Dacă această animaţie şi-a terminat execuţia.
        /// </summary>
        private bool animationFinished;


        /// <summary>
        /// The stick handed to every hook; fixed at construction.
        /// </summary>
        private Stick stickObject;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Animează un frame al animaţiei.
        /// </summary>
        /// <param name="stickToAnimate">Stick-ul ce trebuie animat.</param>
        /// <param name="frameTime">Timpul unui frame.</param>
        /// <param name="elapsedTime">Timpul scurs de la activarea animaţiei.</param>
        protected abstract void Animate(Stick stickToAnimate, double frameTime, double elapsedTime);
        
        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// totalTime uses the same units as the frameTime passed to Update.
        /// </summary>
        public StickAnimation(Stick stickObject, double totalTime)
        {
            this.totalTime = totalTime;
            this.stickObject = stickObject;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Actualizează timpul scurs al animaţiei şi animează obiectul
        /// proprietar până ce s-a terminat.
        /// </summary>
        /// <param name="frameTime">Timpul unui frame.</param>
        public void Update(double frameTime)
        {
            // actualizează timpul scurs al acestei animaţii
            elapsedTime += frameTime;

            // dacă mai e timp
            if (elapsedTime < totalTime)
            {
                // dacă nu s-a animat o singură dată
                // animez primul frame
                if (!animatedOnce)
                {
                    // The first-frame hook runs once per run, on the same Update as the first
                    // Animate and just before it.
                    animatedOnce = true;
                    AnimateFirstFrame(stickObject, frameTime, elapsedTime);
                }

                // animez frame-ul obişnuit
                Animate(stickObject, frameTime, elapsedTime);
            }
            // dacă nu s-a terminat
            else if (!animationFinished)
            {
                // Example: totalTime 0.5 with frames of 0.2 animates at 0.2 and 0.4, then runs the
                // last frame and OnFinished at 0.6. If the first frame already reaches totalTime,
                // neither AnimateFirstFrame nor Animate runs. The flag makes later Updates skip
                // this branch until Reset.
                animationFinished = true;
                AnimateLastFrame(stickObject, frameTime, elapsedTime);

                // anunţ că s-a terminat
                if (OnFinished != null)
                    OnFinished(this);
            }
        }

        /// <summary>
        /// Primul frame al animaţiei.
        /// </summary>
        /// <param name="stick"></param>
        /// <param name="frameTime"></param>
        /// <param name="elapsedTime"></param>
        protected virtual void AnimateFirstFrame(Stick stick, double frameTime, double elapsedTime)
        {
        }

        /// <summary>
        /// Ultimul frame al animaţiei.
        /// </summary>
        /// <param name="stickToAnimate"></param>
        /// <param name="frameTime"></param>
        /// <param name="elapsedTime"></param>
        protected virtual void AnimateLastFrame(Stick stickToAnimate, double frameTime, double elapsedTime)
        {
        }

        /// <summary>
        /// Resetează timpul animaţiei.
        /// </summary>
        public void Reset()
        {
            // Clearing all three lets the animation run again, starting from the first-frame hook.
            elapsedTime = 0;
            animationFinished = false;
            animatedOnce = false;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Timpul total al animaţiei.
        /// </summary>
        public double TotalTime
        {
            get { return totalTime; }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Rulat atuci când o animaţie este activată.
        /// </summary>
        public event AnimationDelegate OnActivate = null;
        public delegate void AnimationDelegate(StickAnimation sender);

        /// <summary>
        /// Rulat atunci când o animaţie este terminată.
        /// </summary>
        public event AnimationDelegate OnFinished = null;

        /// <summary>
        /// Apelează event-ul <b>OnActivate</b>.
        /// </summary>
        public void Activate()
        {
            // This is the only place OnActivate is raised; Update never raises it.
            if (OnActivate != null)
                OnActivate(this);
        }
        #endregion
    }
}
