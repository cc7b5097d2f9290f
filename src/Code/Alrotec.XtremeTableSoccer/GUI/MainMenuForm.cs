using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Alrotec.XEngine.Audio;

namespace Alrotec.XtremeTableSoccer.GUI
{
    /// <summary>
    /// This class is the main menu programmed as a Windows Form (from the XEngine GUI)
    /// </summary>
    public class MainMenuForm : Form
    {
        #region Definitions

        /// <summary>
        /// Contains the possible states of the form
        /// </summary>
        public enum MainMenuStates
        {
            /// <summary>
            /// Normal flow: Starting, MenuAppearing, Menu. From the menu, MenuHiding leads to
            /// OptionsAppearing, then OptionsMenu, then OptionsHiding, which returns to
            /// MenuAppearing. HowToPlayAppearing passes straight on to HowToPlayWaiting.
            /// </summary>
            Starting,
            MenuAppearing,
            Menu,
            MenuHiding,
            OptionsAppearing,
            OptionsMenu,
            OptionsHiding,
            HowToPlayAppearing,
            HowToPlayWaiting,
            HowToPlayHiding,
            Exiting
        }


        /// <summary>
        /// Final size of the logo after the intro shrink, which starts at 1900x1000. The position
        /// keyframes use half of these values to centre the logo, so changing them also moves it.
        /// </summary>
        private const int logoWidth = 656;
        private const int logoHeight = 316;

        #endregion

        #region Attributes

    
        /// <summary>
        /// The control that will contain the menu options of the game
        /// </summary>
        private Menu menuControl;

        /// <summary>
        /// The tile that will contain the game's logo
        /// </summary>
        private TexturedTile logoTile;

        /// <summary>
        /// The tile that will contain the game's menu background
        /// </summary>
        private TexturedTile bgTile;

        /// <summary>
        /// The tile that will contain the menu's background
        /// </summary>
        private TexturedTile menuBg;

        /// <summary>
        /// The tile that will contain the background part of the buildings (left).
        /// </summary>
        private TexturedTile leftBuildingBg;

        /// <summary>
        /// The tile that will contain the background part of the buildings (right).
        /// </summary>
        private TexturedTile rightBuildingBg;

        /// <summary>
        /// The tile that will contain the foreground part of the buildings (left).
        /// </summary>
        private TexturedTile leftBuilding;


        /// <summary>
        /// The tile that will contain the foreground part of the buildings (right).
        /// </summary>
        private TexturedTile rightBuilding;

        /// <summary>
        /// The menu control that contains all the options of the options menu
        /// </summary>
        private OptionsMenuControl optionsMenu;

        /// <summary>
        /// The title of the options menu
        /// </summary>
        TexturedTile optionTitle;

        /// <summary>
        /// The bar of the option title
        /// </summary>
        TexturedTile optionTitleBar;

        /// <summary>
        /// The background of the option title
        /// </summary>
        TexturedTile optionTitleBg;

        /// <summary>
        /// The form that is shown when the how to play option is selected in the menu
        /// </summary>
        HowToPlayForm howToPlayForm;

        /// <summary>
        /// Contains the music that will be played on the screen
        /// </summary>
        AudioPackage audio;

        /// <summary>
        /// The audio package that contains music and sounds for the screen
        /// </summary>
        public AudioPackage Audio
        {
            get { return audio; }
            // May stay null. Key handling then moves the selection without playing a cue.
            set { audio = value; }
        }


        /// <summary>
        /// The state of the form
        /// </summary>
        MainMenuStates formstate = MainMenuStates.Starting;
        #endregion

        #region Animations

        /// <summary>
        /// Animates the background and the logo
        /// </summary>
        ControlAnimator backgroundAnimator;

        /// <summary>
        /// Animated the logo
        /// </summary>
        ControlAnimator logoAnimator;

        /// <summary>
        /// Animates the main menu
        /// </summary>
        ControlAnimator mainMenuAnimator;

        /// <summary>
        /// Animates the options menu
        /// </summary>
        ControlAnimator optionsMenuAnimator;
        #endregion




        protected override void OnInitialize()
        {
            // Every child tile must exist before CreateControlAnimations runs, because that call
            // sizes the tiles and registers them with the animators.
            base.OnInitialize();

            // Create the background tile
            bgTile = new TexturedTile("Content\\GUI\\MainMenu\\bg", "Content\\Shaders\\GUI\\AlphaFactor");
            bgTile.DockMode = ScreenControl.DockingModes.Fill;
            this.AddChildControl(bgTile);

            // Create the bg parts of the buildings
            leftBuildingBg = new TexturedTile("Content\\GUI\\MainMenu\\buildings_bg_left", "Content\\Shaders\\GUI\\TextureAlpha");
            leftBuildingBg.DockMode = ScreenControl.DockingModes.BottomLeft;
            leftBuildingBg.X = 0;
            leftBuildingBg.Y = 0;
            this.AddChildControl(leftBuildingBg);

            rightBuildingBg = new TexturedTile("Content\\GUI\\MainMenu\\buildings_bg_right", "Content\\Shaders\\GUI\\TextureAlpha");
            rightBuildingBg.DockMode = ScreenControl.DockingModes.BottomRight;
            rightBuildingBg.Width = 0;
            rightBuildingBg.Height = 0;
            this.AddChildControl(rightBuildingBg);

            // Create the buildings
            leftBuilding = new TexturedTile("Content\\GUI\\MainMenu\\buildings_left", "Content\\Shaders\\GUI\\TextureAlpha");
            leftBuilding.DockMode = ScreenControl.DockingModes.BottomLeft;
            this.AddChildControl(leftBuilding);

            rightBuilding = new TexturedTile("Content\\GUI\\MainMenu\\buildings_right", "Content\\Shaders\\GUI\\TextureAlpha");
            rightBuilding.DockMode = ScreenControl.DockingModes.BottomRight;
            this.AddChildControl(rightBuilding);

            // Create the menu bg
            menuBg = new TexturedTile("Content\\GUI\\MainMenu\\menubg", "Content\\Shaders\\GUI\\AlphaFactor");
            menuBg.DockMode = ScreenControl.DockingModes.Center;
            this.AddChildControl(menuBg);

            // Create the logo tile
            logoTile = new TexturedTile("Content\\GUI\\MainMenu\\logo", "Content\\Shaders\\GUI\\AlphaFactor");
            this.AddChildControl(logoTile);
            logoTile.DockMode = ScreenControl.DockingModes.Center;

            // This starting size equals the first value of the logo's size keyframe, so the first
            // animated frame does not jump.
            logoTile.Width = 1900;
            logoTile.Height = 1000;

            // Create the menu control
            menuControl = new Menu();
            menuControl.OptionShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";
            menuControl.BarShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";
            menuControl.BarTextureAsset = "Content\\GUI\\MainMenu\\menu_bar";
            menuControl.OptionSeparation = 60;
            menuControl.DockMode = ScreenControl.DockingModes.Center;
            menuControl.OptionHeight = 76;
            menuControl.OptionWidth = 315;
            menuControl.BarHeight = 76;
            menuControl.BarWidth = 300;
            this.AddChildControl(menuControl);

            // Create the menu control options of the menu
            menuControl.AddMenuOption("quickmatch", "Content\\GUI\\MainMenu\\op_quickmatch_normal", "Content\\GUI\\MainMenu\\op_quickmatch_selected");
            menuControl.AddMenuOption("tournament", "Content\\GUI\\MainMenu\\op_tournament_normal", "Content\\GUI\\MainMenu\\op_tournament_selected");
            menuControl.AddMenuOption("options", "Content\\GUI\\MainMenu\\op_options_normal", "Content\\GUI\\MainMenu\\op_options_selected");
            menuControl.AddMenuOption("howtoplay", "Content\\GUI\\MainMenu\\op_howtoplay_normal", "Content\\GUI\\MainMenu\\op_howtoplay_selected");
            menuControl.AddMenuOption("credits", "Content\\GUI\\MainMenu\\op_credits_normal", "Content\\GUI\\MainMenu\\op_credits_selected");
            menuControl.AddMenuOption("quit", "Content\\GUI\\MainMenu\\op_quit_normal", "Content\\GUI\\MainMenu\\op_quit_selected");

            // Create the options menu
            optionsMenu = new OptionsMenuControl();
            // Going back from the options menu starts the hiding animation instead of switching
            // straight to Menu.
            optionsMenu.onBack += new OptionsMenuControl.OptionsMenuNotification(optionsMenu_OnBack);
            this.AddChildControl(optionsMenu);

            // Create the title of the options menu
            optionTitleBg = new TexturedTile("Content\\GUI\\OptionsMenu\\op_header_bg", "Content\\Shaders\\GUI\\AlphaFactor");
            this.AddChildControl(optionTitleBg);

            optionTitleBar = new TexturedTile("Content\\GUI\\OptionsMenu\\op_header_bar", "Content\\Shaders\\GUI\\AlphaFactor");
            optionTitleBar.DockMode = ScreenControl.DockingModes.Center;
            this.AddChildControl(optionTitleBar);

            optionTitle = new TexturedTile("Content\\GUI\\OptionsMenu\\op_header", "Content\\Shaders\\GUI\\AlphaFactor");
            optionTitle.DockMode = ScreenControl.DockingModes.Center;
            this.AddChildControl(optionTitle);

            howToPlayForm = new HowToPlayForm();
            this.AddChildControl(howToPlayForm);
            // Stays hidden until changeState(HowToPlayAppearing) shows it. changeState(Menu) hides
            // it again.
            howToPlayForm.Visible = false;
            howToPlayForm.onBack += new HowToPlayForm.OptionsMenuNotification(howToPlayForm_onBack);

            // Create the animations
            this.CreateControlAnimations();
        }

        /// <summary>
        /// Returns to Menu with no animation. The Menu case of changeState is what hides this form.
        /// </summary>
        void howToPlayForm_onBack()
        {
            this.changeState(MainMenuStates.Menu);
        }

        /// <summary>
        /// Keys are only acted on in Menu, OptionsMenu and HowToPlayWaiting. During every animation
        /// state they are dropped.
        /// </summary>
        public override void OnKeyPress(FormKeys key)
        {
            // Move the main menu
            if (formstate == MainMenuStates.Menu)
            {
                switch (key)
                {
                    case FormKeys.Down:
                        menuControl.SelectNextOption();
                        // Audio is optional. Without it the selection still moves, only silently.
                        if (audio != null) audio.PlayCue("MenuOption");
                        break;
                    case FormKeys.Up:
                        menuControl.SelectPreviousOption();
                        if (audio != null) audio.PlayCue("MenuOption");
                        break;
                    // Enter changes no state here. It only passes the selected option's Name to
                    // Notify.
                    case FormKeys.Enter:
                        // Send a notification saying that an option was selected
                        this.Notify(menuControl.SelectedOption.Name);
                        break;

                }
            }

            // Handle options menu
            if (formstate == MainMenuStates.OptionsMenu)
            {
                this.optionsMenu.HandleKey(key);
            }

            // These checks are separate ifs, not else-ifs. If anything called while handling the
            // key moves formstate to HowToPlayWaiting, the same key is also passed to
            // howToPlayForm.
            if (formstate == MainMenuStates.HowToPlayWaiting)
            {
                this.howToPlayForm.OnKeyPress(key);
            }
        }

        /// <summary>
        /// Changes the state of the form and prepares it for the animations
        /// </summary>
        /// <param name="newState"></param>
        public void changeState(MainMenuStates newState)
        {
            // The state is stored before the switch, so the nested call in the HowToPlayAppearing
            // case overwrites it. States without a case only record the new value.
            this.formstate = newState;

            switch (formstate)
            {
                case MainMenuStates.Starting:
                    // Speed 1 runs keyframes forward. The hiding states reuse the appearing
                    // keyframes with Speed -1, so each animator's finish event fires in both
                    // directions, and the handlers tell the directions apart by formstate.
                    this.backgroundAnimator.Speed = 1.0f;
                    this.logoAnimator.Speed = 1.0f;
                    break;

                case MainMenuStates.MenuAppearing:
                    this.mainMenuAnimator.Speed = 1.0f;
                    break;

                case MainMenuStates.Menu:
                    // Make sure to hide the howToPlayForm
                    this.howToPlayForm.Visible = false;
                    break;

                case MainMenuStates.MenuHiding:
                    this.mainMenuAnimator.Speed = -1.0f;
                    break;

                case MainMenuStates.OptionsAppearing:
                    this.optionsMenuAnimator.Speed = 1.0f;
                    // Running the logo intro in reverse takes the logo back toward alpha 0 and
                    // 1900x1000 while the options slide in. OptionsHiding replays it forward.
                    this.logoAnimator.Speed = -1.0f;
                    break;

                case MainMenuStates.OptionsHiding:
                    this.optionsMenuAnimator.Speed = -1.0f;
                    this.logoAnimator.Speed = 1.0f;
                    break;

                case MainMenuStates.HowToPlayAppearing:
                    this.howToPlayForm.changeState(HowToPlayForm.HowToPlayStates.Starting);
                    this.howToPlayForm.Visible = true;
                    // Nested call: HowToPlayAppearing is never kept as the current state, which is
                    // why OnUpdate has no case for it.
                    this.changeState(MainMenuStates.HowToPlayWaiting);
                    break;
            }
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // Only the animators of the current state advance. Every other animator holds its
            // position until its state comes back.
            switch (formstate)
            {
                case MainMenuStates.Starting:
                    // Both animations span 0 to 1, but only the logo animator's finish event moves
                    // on to MenuAppearing.
                    this.backgroundAnimator.Animate(elapsedTime);
                    this.logoAnimator.Animate(elapsedTime);
                    break;

                case MainMenuStates.MenuAppearing:
                case MainMenuStates.MenuHiding:
                    this.mainMenuAnimator.Animate(elapsedTime);
                    break;

                case MainMenuStates.Menu:
                    this.menuControl.UpdateBarPosition(elapsedTime);
                    break;

                case MainMenuStates.OptionsAppearing:
                    this.optionsMenuAnimator.Animate(elapsedTime);
                    this.logoAnimator.Animate(elapsedTime);
                    break;

                case MainMenuStates.OptionsMenu:
                    this.optionsMenu.Update(elapsedTime);
                    break;

                case MainMenuStates.OptionsHiding:
                    this.optionsMenuAnimator.Animate(elapsedTime);
                    this.logoAnimator.Animate(elapsedTime);
                    break;

                case MainMenuStates.HowToPlayWaiting:
                    this.howToPlayForm.Update(elapsedTime);
                    break;
            }
        }

        /// <summary>
        /// Creates control animations for the form and their child controls
        /// </summary>
        private void CreateControlAnimations()
        {
            // Layout is computed for a fixed 1280x720 screen rather than read from the device. All
            // offsets below assume these values.
            int WindowWidth = 1280;
            int WindowHeight = 720;

            // Must run before the animations are built, because createMainMenuAnimation reads
            // menuBg.Width, which is set here. With a width of 300, the menu background's X is 640
            // - 150 = 490.
            defaultPositions(WindowHeight);
            
            createBgAndLogoAnimation(WindowWidth, WindowHeight);

            // Create the animation for the main menu
            createMainMenuAnimation(WindowWidth, WindowHeight);

            // Create the animation for the options menu
            createOptionsMenuAnimation(WindowWidth, WindowHeight);
        }

        /// <summary>
        /// Creates the animation for the background and the logo
        /// </summary>
        /// <param name="WindowWidth"></param>
        /// <param name="WindowHeight"></param>
        private void createBgAndLogoAnimation(int WindowWidth, int WindowHeight)
        {
            // Set the values for the animator of the bg
            backgroundAnimator = new ControlAnimator(1);
            // The value 1 given to the constructor matches the last keyframe end here, as 2 does
            // for the other two animators.
            backgroundAnimator.AddAlphaKeyFrame(bgTile, 0f, 1f, 0f, 1f);

            // Set the values for the animator of the logo
            logoAnimator = new ControlAnimator(1);
            // Only this animator's finish event advances the Starting state. The background
            // animator has no handler.
            logoAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(logoAnimator_OnAnimationFinished);
            logoAnimator.AddAlphaKeyFrame(logoTile, 0f, 1f, 0f, 1f);
            logoAnimator.AddSizeKeyFrame(logoTile, 0f, 1f, 1900, logoWidth, 1000, logoHeight);
            // Keeps the logo centred while it shrinks, shifted 65 pixels left. X goes from 640 -
            // 950 - 65 = -375 to 640 - 328 - 65 = 247, and Y from 360 - 500 = -140 to 360 - 158 =
            // 202.
            logoAnimator.AddPositionKeyFrame(logoTile, 0f, 1f, WindowWidth / 2 - 950 - 65, WindowWidth / 2 - logoWidth / 2 - 65, WindowHeight / 2 - 500, WindowHeight / 2 - logoHeight / 2);


        }

        /// <summary>
        /// Creates the animation for the main menu
        /// </summary>
        /// <param name="WindowWidth"></param>
        /// <param name="WindowHeight"></param>
        private void createMainMenuAnimation(int WindowWidth, int WindowHeight)
        {
            // Timeline: left building 0-0.5, right building 0.5-1, building backgrounds, logo and
            // menu background 1-1.5, menu 1.5-2. The logo keeps X 247 and rises 115 pixels, from Y
            // 202 to 87. The menu background rises from 1060 to 340, and the menu from 1095 to
            // 375.
            mainMenuAnimator = new ControlAnimator(2);
            mainMenuAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(mainMenuAnimator_OnAnimationFinished);

            // Move the buildings to their place
            mainMenuAnimator.AddPositionKeyFrame(leftBuilding, 0f, 0.5f, -500, 0, 0, 0);
            mainMenuAnimator.AddPositionKeyFrame(rightBuilding, 0.5f, 1f, -500, 0, -60, -60);

            // Make the fondos of the buildings appear
            mainMenuAnimator.AddSizeKeyFrame(leftBuildingBg, 1f, 1.5f, 0, 490, 0, 261);
            // Both background parts grow from 0x0, their size in defaultPositions, to 490x261, so
            // they stay invisible until this point.
            mainMenuAnimator.AddSizeKeyFrame(rightBuildingBg, 1f, 1.5f, 0, 490, 0, 261);

            // Move the logo to it's final destiny. Make it go up
            mainMenuAnimator.AddPositionKeyFrame(logoTile, 1f, 1.5f, WindowWidth / 2 - logoWidth / 2 - 65, WindowWidth / 2 - logoWidth / 2 - 65, WindowHeight / 2 - logoHeight / 2, WindowHeight / 2 - logoHeight / 2 - 115);

            // Move menu bg
            mainMenuAnimator.AddPositionKeyFrame(menuBg, 1f, 1.5f, (int)(WindowWidth / 2 - menuBg.Width / 2), (int)(WindowWidth / 2 - menuBg.Width / 2), WindowHeight + 340, 340);

            // Move menu
            mainMenuAnimator.AddPositionKeyFrame(menuControl, 1.5f, 2f, 489, 489, WindowHeight + 375, 375);
        }

        /// <summary>
        /// Set the animation points for the main menu
        /// </summary>
        private void defaultPositions(int WindowHeight)
        {
            // Main menu controls
            leftBuilding.X = -500;
            leftBuilding.Y = 0;
            leftBuilding.Width = 449;
            leftBuilding.Height = 364;

            rightBuilding.Width = 484;
            rightBuilding.Height = 380;
            rightBuilding.Y = -60;
            rightBuilding.X = -500;

            menuBg.Width = 300;
            menuBg.Height = 400;
            // Starts just below a 720-pixel screen. The main menu animation raises it.
            menuBg.Y = WindowHeight;

            leftBuildingBg.Width = 0;
            leftBuildingBg.Height = 0;

            rightBuildingBg.Width = 0;
            rightBuildingBg.Height = 0;

            menuControl.X = 489;
            menuControl.Y = WindowHeight + 340;

            // Options menu controls
            optionTitleBg.Width = 302;
            // Full screen height. It slides up to Y -24, so it ends up covering -24 to 696.
            optionTitleBg.Height = WindowHeight;
            optionTitleBg.Y = WindowHeight;
            optionTitleBg.X = 50;

            optionTitleBar.Width = 351;
            optionTitleBar.Height = 96;
            // Alpha 0 keeps the title and its bar invisible until their fade keyframes (0.5-0.8
            // and 0.8-1) in the options animation.
            optionTitleBar.AlphaFactor = 0;
            optionTitleBar.X = 0;
            optionTitleBar.Y = WindowHeight;

            optionTitle.Width = 351;
            optionTitle.Height = 96;
            optionTitle.AlphaFactor = 0;
            optionTitle.X = 0;
            optionTitle.Y = WindowHeight;

            optionsMenu.Width = 915;
            // The height 636 is repeated in the options animation's end Y (720 - 636 = 84, which
            // puts the bottom edge at the screen bottom). Change both together.
            optionsMenu.Height = 636;
            optionsMenu.Y = WindowHeight;
            optionsMenu.X = 0;
            optionsMenu.DockMode = ScreenControl.DockingModes.Left;
        }
        
        /// <summary>
        /// Creates the animation for the options menu
        /// </summary>
        /// <param name="WindowWidth"></param>
        /// <param name="WindowHeight"></param>
        private void createOptionsMenuAnimation(int WindowWidth, int WindowHeight)
        {
            // Timeline: title background 0-0.5, title 0.5-0.8, bar 0.8-1, options menu 1-1.5,
            // right building 1.8-2.
            optionsMenuAnimator = new ControlAnimator(2);
            optionsMenuAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(optionsAnimator_OnAnimationFinished);

            // Hide the left building
            optionsMenuAnimator.AddPositionKeyFrame(leftBuilding, 0f, 0.3f, -500, 0, 0, 0);

            // Make the options menu title background appear
            optionsMenuAnimator.AddPositionKeyFrame(optionTitleBg, 0f, 0.5f, 50, 50, WindowHeight, -24);

            // Make the options title appear
            optionsMenuAnimator.AddAlphaKeyFrame(optionTitle, 0.5f, 0.8f, 0, 1);
            optionsMenuAnimator.AddPositionKeyFrame(optionTitle, 0.5f, 0.8f, 0, 0, WindowHeight, 180);

            // Make the title's bar appear
            optionsMenuAnimator.AddAlphaKeyFrame(optionTitleBar, 0.8f, 1f, 0, 1);
            optionsMenuAnimator.AddPositionKeyFrame(optionTitleBar, 0.8f, 1f, 0, 0, WindowHeight, 180);

            // Make the options menu show
            optionsMenuAnimator.AddPositionKeyFrame(optionsMenu, 1f, 1.5f, 0, 0, WindowHeight, WindowHeight - 636);

            // Make the right building go down
            optionsMenuAnimator.AddPositionKeyFrame(rightBuilding, 1.8f, 2f, -360, 0, -200, -200);
        }

        /// <summary>
        /// Ignores the event outside Starting, because OptionsAppearing and OptionsHiding also run
        /// logoAnimator and must not restart the menu.
        /// </summary>
        void logoAnimator_OnAnimationFinished()
        {
            if (formstate == MainMenuStates.Starting)
            {
                this.changeState(MainMenuStates.MenuAppearing);
            }
        }

        /// <summary>
        /// The same event ends both directions of this animator, and formstate says which one ran.
        /// MenuHiding always continues into the options menu.
        /// </summary>
        void mainMenuAnimator_OnAnimationFinished()
        {
            // Was the menu appearing animation going?
            if (formstate == MainMenuStates.MenuAppearing)
            {
                this.changeState(MainMenuStates.Menu);
            }
            else // The menu was hiding
            {
                if (formstate == MainMenuStates.MenuHiding)
                {
                    this.changeState(MainMenuStates.OptionsAppearing);
                }
            }
        }

        /// <summary>
        /// Leaving the options menu replays the whole main menu appearing animation from its start.
        /// </summary>
        void optionsAnimator_OnAnimationFinished()
        {
            // Was the menu appearing animation going?
            if (formstate == MainMenuStates.OptionsAppearing)
            {
                this.changeState(MainMenuStates.OptionsMenu);
            }
            else // The menu was hiding
            {
                if (formstate == MainMenuStates.OptionsHiding)
                {
                    this.changeState(MainMenuStates.MenuAppearing);
                }
            }
        }

        void optionsMenu_OnBack()
        {
            this.changeState(MainMenuStates.OptionsHiding);
        }
    };
}
