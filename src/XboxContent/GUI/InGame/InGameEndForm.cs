/*
 * Shows the end-of-match screen: a win or draw background with the winning team's large logo (both
 * logos for a draw), a band of small team logos scrolling across, and applause. StartCelebration
 * picks which tiles are visible and starts the Appearing run of a two-second alpha animator. When
 * that run finishes, the form switches to Waiting, hides the scene's root node and shows the
 * accept tooltip. Only in Waiting does the Intro key stop the applause and reverse the animator,
 * and the end of that reverse run raises the "EXIT" notification. AudioPackage must be set before
 * StartCelebration, which reads the applause cue from it.
 */
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Audio;
using Microsoft.Xna.Framework.Audio;


namespace Alrotec.XtremeTableSoccer.GUI
{
    using XEngine = Alrotec.XEngine.Engine;
    public class InGameEndForm : Form
    {
        private enum FormState
        {
            None,
            Appearing,
            Waiting,
            Disapearing
        }
        private TexturedTile bgWin;
        private TexturedTile bgDraw;
        // Logos der kleinen!
        private TexturedTile[] teamLogos;
        /// <summary>
        /// Pixels per second that each small logo moves right in animateLogos.
        /// </summary>
        private float logoSpeed = 100f;
        /// <summary>
        /// Horizontal spacing of the small logos; it also sets the wrap point in animateLogos (165
        /// × 11 = 1815).
        /// </summary>
        private float logoSeparation = 165f;
        private TexturedTile localLogo;
        private TexturedTile visitorLogo;
        private TexturedTile accept;

        /// <summary>
        /// Only changeState writes this; OnUpdate and the animator's finish callback branch on it.
        /// </summary>
        private FormState currentState = FormState.None;
        /// <summary>
        /// True only while Waiting, so OnKeyPress ignores keys before the celebration starts and
        /// during both fades.
        /// </summary>
        private bool checkForUserInput = false;

        private AudioPackage audioPackage;
        public AudioPackage AudioPackage
        {
            get { return audioPackage; }
            set { audioPackage = value; }
        }
        /// <summary>
        /// One animator plays the fade-in and, with a negative speed, the fade-out; its finish
        /// callback advances the state machine.
        /// </summary>
        private ControlAnimator formAnimator;
        /// <summary>
        /// Kept in a field so that OnKeyPress can stop the cue started in StartCelebration.
        /// </summary>
        private Cue applause;

        public InGameEndForm(string localLogoAsset,
                                string visitorLogoAsset)
            : base()
        {
            // Wins
            bgWin = new TexturedTile(@"Content\GUI\InGame\end\bg", @"Content\Shaders\GUI\AlphaFactor");
            bgWin.Width = 1280;
            bgWin.Height = 720;
            base.AddChildControl(bgWin);
            // Both backgrounds start hidden and fully transparent; StartCelebration makes one of
            // them visible and the animator raises its alpha.
            bgWin.Visible = false;
            bgWin.AlphaFactor = 0f;

            // Draws
            bgDraw = new TexturedTile(@"Content\GUI\InGame\end\bg_draw", @"Content\Shaders\GUI\AlphaFactor");
            bgDraw.Width = 1280;
            bgDraw.Height = 720;
            base.AddChildControl(bgDraw);
            bgDraw.Visible = false;
            bgDraw.AlphaFactor = 0f;

            // Local logo
            localLogo = new TexturedTile(localLogoAsset + @"\large", @"Content\Shaders\GUI\AlphaFactor");
            localLogo.Width = 288;
            localLogo.Height = 282;
            // 496 + 288 / 2 = 640, so the large logo is centred on the 1280-wide background; a
            // draw later shifts the two logos 150 pixels apart in opposite directions.
            localLogo.X = 496;
            localLogo.Y = 169;
            localLogo.Visible = false;
            localLogo.AlphaFactor = 0f;
            base.AddChildControl(localLogo);
            
            // Visitor logo
            visitorLogo = new TexturedTile(visitorLogoAsset + @"\large", @"Content\Shaders\GUI\AlphaFactor");
            visitorLogo.Width = 288;
            visitorLogo.Height = 282;
            visitorLogo.X = 496;
            visitorLogo.Y = 169;
            visitorLogo.Visible = false;
            visitorLogo.AlphaFactor = 0f;
            base.AddChildControl(visitorLogo);

            // Kleine Logos!
            teamLogos = new TexturedTile[Logic.Mods.Mod.HowManyTeams];
            for (int i = 0; i < Logic.Mods.Mod.HowManyTeams; i++)
            {
                teamLogos[i] = new TexturedTile(Logic.Mods.Mod.AssetFolder(i) + @"\small", @"Content\Shaders\GUI\MiniLogos");
                teamLogos[i].Width = 152;
                teamLogos[i].Height = 143;
                teamLogos[i].X = i * logoSeparation;
                teamLogos[i].Y = 470;
                base.AddChildControl(teamLogos[i]);
            }

            // Animator!
            formAnimator = new ControlAnimator(2f);
            // The backgrounds fade in over the first span (0 to 1) and the large logos over the
            // second (1 to 2), so the logos appear after the background.
            formAnimator.AddAlphaKeyFrame(bgWin, 0f, 1f, 0f, 1f);
            formAnimator.AddAlphaKeyFrame(bgDraw, 0f, 1f, 0f, 1f);
            formAnimator.AddAlphaKeyFrame(localLogo, 1f, 2f, 0f, 1f);
            formAnimator.AddAlphaKeyFrame(visitorLogo, 1f, 2f, 0f, 1f);
            formAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(formAnimator_OnAnimationFinished);

            // An acept
            accept = new TexturedTile(@"Content\GUI\Common\nav_tooltip_accept", @"Content\Shaders\GUI\AlphaFactor");
            accept.Width = 310;
            accept.Height = 118;
            accept.X = 0;
            // Anchored to the bottom-left corner, using the form's height at construction time.
            accept.Y = base.Height - accept.Height;
            accept.Visible = false;
            base.AddChildControl(accept);

            // Stand By
            changeState(FormState.None);
        }

        // Animation finished
        private void formAnimator_OnAnimationFinished()
        {
            // Called by formAnimator when a run ends: after the fade-in the form waits for input,
            // and after the reverse run it tells the owner to leave with "EXIT"; in any other
            // state the call is ignored.
            switch (currentState)
            {
                case FormState.Appearing:
                    changeState(FormState.Waiting);
                    break;
                case FormState.Disapearing:
                    this.Notify("EXIT");
                    break;
                default:
                    break;
            }
        }

        // Inicializar y entrar!
        public void StartCelebration(GameStates.MatchGameState.MatchResult matchResult)
        {
            // Making the form visible is what lets OnUpdate start animating, because OnUpdate
            // returns early while the form is hidden.
            base.Visible = true;

            switch (matchResult)
            {
                case GameStates.MatchGameState.MatchResult.LocalWins:
                    localLogo.Visible = true;
                    bgWin.Visible = true;
                    break;
                case GameStates.MatchGameState.MatchResult.VisitorsWins:
                    visitorLogo.Visible = true;
                    bgWin.Visible = true;
                    break;
                case GameStates.MatchGameState.MatchResult.Draw:
                    localLogo.Visible = true;
                    visitorLogo.Visible = true;
                    // For a draw, both logos start at X 496, so they end at 346 and 646 and sit
                    // side by side around the screen centre.
                    localLogo.X -= 150;
                    visitorLogo.X += 150;
                    bgDraw.Visible = true;
                    break;
                default:
                    break;
            }
            changeState(FormState.Appearing);
            // Reads the cue from AudioPackage, so the caller must assign that package first.
            applause = audioPackage.GetCue("applause");
            applause.Play();
        }
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            // Nothing animates until StartCelebration makes the form visible; base.OnUpdate still
            // runs first.
            if (base.Visible == false)
                return;

            switch (currentState)
            {
                case FormState.Appearing:
                    formAnimator.Animate(elapsedTime);
                    animateLogos(elapsedTime);
                    break;
                case FormState.Disapearing:
                    formAnimator.Animate(elapsedTime);
                    animateLogos(elapsedTime);
                    break;
                // While waiting, only the scrolling band moves; the alpha animator is not
                // advanced, so the tiles stay where the fade-in left them.
                case FormState.Waiting:
                    animateLogos(elapsedTime);
                    break;
                default:
                    break;
            }

        }

        // Animar
        private void animateLogos(float elapsedTime)
        {
            for (int i = 0; i < Logic.Mods.Mod.HowManyTeams; i++)
            {
                // Each logo moves elapsedTime × 100 pixels, and once it passes 1815 it jumps to
                // -165, off the left edge. Example: X 1800 with elapsedTime 0.2 becomes 1820,
                // which exceeds 1815, so it resets to -165.
                teamLogos[i].X += elapsedTime * logoSpeed;
                if (teamLogos[i].X > (logoSeparation * 11))
                    teamLogos[i].X = -logoSeparation;
            }
        }

        /// <summary>
        /// Sets the animator direction, the input flag and the tooltip for the new state, then
        /// records that state.
        /// </summary>
        private void changeState(FormState newState)
        {
            switch (newState)
            {
                case FormState.Appearing:
                    accept.Visible = false;
                    // Speed 1 plays the key frames forward for the fade-in; Disapearing uses -1 to
                    // run the same frames back to their start.
                    formAnimator.Speed = 1;
                    checkForUserInput = false;
                    break;
                case FormState.Disapearing:
                    accept.Visible = false;
                    formAnimator.Speed = -1;
                    checkForUserInput = false;
                    break;
                case FormState.None:
                    checkForUserInput = false;
                    accept.Visible = false;
                    break;
                case FormState.Waiting:
                    checkForUserInput = true;
                    accept.Visible = true;
                    // Hides everything under the scene's root node once the end screen has fully
                    // faded in.
                    XEngine.Instance.SceneManager.RootNode.Visible = false;
                    break;
                default:
                    break;
            }
            currentState = newState;
        }

        // Enter or intro to quit
        public override void OnKeyPress(FormKeys key)
        {
            base.OnKeyPress(key);
            // Keys are ignored outside Waiting, so pressing Intro during a fade does nothing.
            if (checkForUserInput == false)
                return;

            switch (key)
            {
                case Form.FormKeys.Intro:
                    changeState(FormState.Disapearing);
                    // AsAuthored lets the cue end the way its sound bank defines, instead of
                    // cutting it off at once.
                    applause.Stop(AudioStopOptions.AsAuthored);
                    break;
                default:
                    break;
            }

        }
    }
}
