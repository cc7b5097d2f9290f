/*
 * Top-level state that owns the child game states and switches between them in response to their
 * notification strings. Only one child is current at a time. changeState unloads it, detaches the
 * shared handler, then loads the next child and attaches the handler to it. During a change that
 * asks for it, showLoadingForm lets the engine's load-tick event draw LoadingForm straight to the
 * device. The match state is built fresh for each quick match from the quick-match options and
 * dropped when play ends.
 */
using Alrotec.XEngine;
using Alrotec.XtremeTableSoccer.GUI;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XtremeTableSoccer.GameStates
{
    public class MainGameState : GameState
    {
        /// <summary>
        /// Null until OnInitialize makes the first switch, to the logo state.
        /// </summary>
        GameState currentGameState;
        /// <summary>
        /// One delegate instance is kept so that the same object can be removed with -= when the
        /// state changes.
        /// </summary>
        GameState.GameStateNotification gameNotificationEvent;

        SpriteBatch spriteBatch;
        bool showLoadingForm = false;
        LoadingForm loadingForm;

        CustomTableEditorGameState customTableEditorGame;

        /// <summary>
        /// Every child state except the match state is created once and reused across switches.
        /// </summary>
        MainMenuGameState mainMenuGame;
        QuickMatchGameState quickMatchGame;
        TournamentGameState tournamentGame;
        LogoGameState logoGame;
        MatchGameState matchGame;
        CreditsGameState creditsGame;

        public MainGameState()
        {
            customTableEditorGame = new CustomTableEditorGameState();

            mainMenuGame = new MainMenuGameState();
            quickMatchGame = new QuickMatchGameState();
            tournamentGame = new TournamentGameState();
            creditsGame = new CreditsGameState();
            logoGame = new LogoGameState(); 

            gameNotificationEvent = new GameState.GameStateNotification(currentGameState_OnNotify);
            Engine.Instance.OnLoadTick += new Engine.LoadDelegate(Instance_OnLoadTick);
        }

        /// <summary>
        /// Draws LoadingForm by hand: it updates, clears to black, renders and presents the device
        /// right away. Frames are only drawn while showLoadingForm is true. The update uses a fixed
        /// step of 0.02, so the dot animation moves by the same amount on each tick.
        /// </summary>
        void Instance_OnLoadTick()
        {
            if (showLoadingForm)
            {
                loadingForm.Update(0.02f);
                Engine.Instance.GraphicDeviceManager.GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.Color.Black);
                loadingForm.Render(Engine.Instance.GraphicDeviceManager.GraphicsDevice, spriteBatch);
                Engine.Instance.GraphicDeviceManager.GraphicsDevice.Present();
            }
        }

        protected override void OnLoad()
        {
            loadingForm = new LoadingForm();
            // The loading form and sprite batch are prepared here, so load ticks can draw them
            // later.
            loadingForm.LoadGraphicsContent(Engine.Instance.GraphicDeviceManager.GraphicsDevice, ContentManager);
            spriteBatch = new SpriteBatch(Engine.Instance.GraphicDeviceManager.GraphicsDevice);
        }

        protected override void OnUnload()
        {
        }

        protected override void OnInitialize()
        {
            changeState(logoGame, false );
        }

        protected override void OnDestroy()
        {
        }


        private void changeState(GameState nextState, bool activateLoadingForm)
        {
            // The flag is set before Unload and Load so that ticks raised while the next state
            // loads draw the loading screen.
            if (activateLoadingForm)
                showLoadingForm = true;
            if (currentGameState != null)
            {
                currentGameState.Unload();
                // Detaches the old state so its later notifications no longer trigger switches.
                currentGameState.OnNotification -= gameNotificationEvent;
            }
            currentGameState = nextState;
            // Load runs before the handler is attached.
            currentGameState.Load();
            currentGameState.OnNotification += gameNotificationEvent;
            if (activateLoadingForm)
                showLoadingForm = false;
        }

        void currentGameState_OnNotify(string Result)
        {
            switch (Result)
            {
                case "quickmatch":
                    changeState(quickMatchGame,false);
                    break;

                case "tournament":
                    changeState(tournamentGame,false);
                    break;

                case "editor":
                    changeState(customTableEditorGame, false);
                    break;

                case "quit":
                    // The current state is unloaded here, and its handler stays attached because
                    // no switch follows. "quit" is then passed up to this state's own owner.
                    currentGameState.Unload();
                    base.Notify(Result);
                    break;

                case "back":
                    changeState(mainMenuGame, false );
                    break;

                case "endtournament":
                    changeState( mainMenuGame, false);
                    break;

                case "endquickmatch":
                    changeState(mainMenuGame, false);
                    break;

                case "credits":
                    changeState(creditsGame, false );
                    break; 

                case "playquickmatch":
                    // A new match state is built from the current quick-match options each time,
                    // so option changes take effect. The loading screen is shown while it loads.
                    matchGame = new MatchGameState(quickMatchGame.MatchOptions);
                    changeState(matchGame, true); 
                    break;

                case "endplay":
                    changeState(mainMenuGame, false); 
                    // Drops the finished match once the main menu has been loaded.
                    matchGame = null; 
                    break; 
            }
        }
    }
}
