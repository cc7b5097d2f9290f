/*
 * Plays the pre-match intro: a full-screen background whose shader scrolls its texture, and two
 * team logos that a ControlAnimator slides in from off-screen, the visitor logo first and then the
 * local one. Start switches the inherited form state to Appearing. The state overrides set the
 * animator's speed and the 3D scene's visibility: Appearing hides the scene root, and Dissapearing
 * shows it, plays the "readygo" cue and runs the animator at negative speed while fading the
 * background. OnUpdate advances the scroll every frame but advances the animator only in the
 * Appearing and Dissapearing states. Reaching the None state notifies "START".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Alrotec.XEngine;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Screen.Controls;

using Alrotec.XEngine.Audio;
using Alrotec.XtremeTableSoccer.GUI.Controls;




namespace Alrotec.XtremeTableSoccer.GUI
{
    public class InGameIntroForm: InGameForm
    {
        #region Controles
        private TexturedTile bg;
        protected override void createFirstControls()
        {
            bg = new TexturedTile("Content\\GUI\\Ingame\\intro\\bg_scroll", "Content\\Shaders\\GUI\\IntroBgScroll");
            // The handler supplies the tiling factor and the current scroll offset to the
            // background shader.
            bg.OnSetShaderParameters += new XEngine.Rendering.Shader.ShaderParameterMethod(bg_OnSetShaderParameters);
            bg.Width = 1280;
            bg.Height = 720;
            // The background starts fully opaque; OnUpdate lowers this value during Dissapearing.
            bg.AlphaFactor = 1;
            this.AddChildControl(bg);
        }
        #endregion

        #region Atributos
        private AudioPackage audioPackage;
        //Esto lo usaremos para pasar el logo de los equipos
        private TexturedTile localLogo;
        private TexturedTile visitorLogo;

        //El control animador que dará vida al formulario
        private ControlAnimator introanimator;
        #endregion

        #region Propriedades publicas
        /// <summary>
        /// Este es el audio package que se pasa, para poder hacer sonar los efectos
        /// </summary>
        public AudioPackage AudioPackage
        {
            set { audioPackage = value; }
            get { return audioPackage; }
        }
        #endregion
       
        #region Constructores
        /// <summary>
        /// Creates a new InGameIntroForm with the given title.
        /// </summary>
        /// <param name="titleAsset">Title texture asset</param>
        public InGameIntroForm(string titleAsset, float titleWidth, float titleHeight, string localLogo, string visitorLogo)
        : base(titleAsset,titleWidth,titleHeight)
        {          
            // The logo asset is the team path plus "\\large". X -600 places it past the left edge
            // of the 1280-wide screen.
            this.localLogo = new TexturedTile(localLogo + "\\large", "Content\\Shaders\\GUI\\AlphaFactor");
            this.localLogo.Width = 288;
            this.localLogo.Height = 282;
            this.localLogo.X = -600;
            this.AddChildControl(this.localLogo);

            this.visitorLogo = new TexturedTile(visitorLogo + "\\large", "Content\\Shaders\\GUI\\AlphaFactor");
            this.visitorLogo.Width = 288;
            this.visitorLogo.Height = 282;
            // X 1732 places the visitor logo past the right edge of the screen.
            this.visitorLogo.X = 1732;
            this.AddChildControl(this.visitorLogo);

            //Ahora construimos el animador
            //Indicando sus Keyframes para los logos
            introanimator = new ControlAnimator(2.5f);

            // The start X values 1732 and -600 match the positions set above, so each logo moves
            // from where it was placed. The visitor's range 0.0–0.5 comes before the local's
            // 0.5–1.0.
            introanimator.AddPositionKeyFrame(this.visitorLogo, 0.0f, 0.5f, 1732, 828, 200, 200);
            introanimator.AddPositionKeyFrame(this.localLogo, 0.5f, 1.0f, -600, 142, 200, 200);

            introanimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(introanimator_OnAnimationFinished);
        }

        /// <summary>
        /// Grows by the elapsed time on every update and is never reset.
        /// </summary>
        private float uvScroll;
        void bg_OnSetShaderParameters(Effect shader)
        {
            shader.Parameters["TilingFactor"].SetValue(0.25f);
            shader.Parameters["UvScroll"].SetValue(uvScroll);
        }

        void introanimator_OnAnimationFinished()
        {
        }
        public void Start()
        {
            this.changeState(IngameFormStates.Appearing);
        }

        #endregion
        #region Operaciones graficas and de actualización

        /// <summary>
        /// Updates the form
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // With elapsedTime 0.5 per call, two updates add 1.0 to the scroll.
            uvScroll += 1.0f * elapsedTime;

            switch (formState)
            {
                case IngameFormStates.Appearing:
                    introanimator.Animate(elapsedTime);
                    break;
                case IngameFormStates.Waiting:
                    break;
                case IngameFormStates.Dissapearing:
                    introanimator.Animate(elapsedTime);
                    // The check runs before the subtraction, so alpha can finish below zero. For
                    // example, 0.1 minus 0.25 gives -0.15.
                    if (this.bg.AlphaFactor > 0)
                        this.bg.AlphaFactor -= 1.0f*elapsedTime;
                    break;                    
            }
        }

        #endregion
        #region Estados de la aparicion/desaparicion del form
        public override void doAppearing()
        {
            introanimator.Speed = 1.0f;
            // Hiding the scene root leaves only this form drawn while the logos come in.
            Engine.Instance.SceneManager.RootNode.Visible = false;
        }
        public override void doDissapearing()
        {
            // The negative speed reuses the same keyframes to animate the exit.
            introanimator.Speed = -1.0f;
            Engine.Instance.SceneManager.RootNode.Visible = true;

            // audioPackage is used with no null check, so AudioPackage must be set before this
            // state is reached.
            audioPackage.PlayCue("readygo");
        }
        public override void doWaiting()
        {
        }
        public override void doNone()
        {
            this.Notify("START");
        }
        #endregion
    }
}
