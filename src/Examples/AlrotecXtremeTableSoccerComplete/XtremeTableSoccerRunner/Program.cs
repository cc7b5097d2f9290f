using Alrotec.XEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Alrotec.XtremeTableSoccer.GameStates;

namespace Alrotec.XtremeTableSoccer
{
    /// <summary>
    /// Entry for runnign the program,
    /// </summary>
    static class Program
    {

        #region Class members

        static MainGameState mainGameState;

        #endregion

        #region Methods

        /// <summary>
        /// Entry point to the example.
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // Both handlers must be attached before Run, or the initialization notifications are
            // missed.
            Engine.Instance.OnBeforeInitialize += new Engine.EngineNotification(Instance_OnBeforeInitialize);
            Engine.Instance.OnAfterInitialize += new Engine.EngineNotification(Instance_OnAfterInitialize);
            Engine.Instance.Run();
        }

        /// <summary>
        /// Required point to register the active camera.
        /// </summary>
        static void Instance_OnBeforeInitialize()
        {
            // The camera named "default" is made active before the engine initializes.
            Engine.Instance.CameraManager.SetActiveCamera("default");
        }

        /// <summary>
        /// General point to init the game,
        /// </summary>
        static void Instance_OnAfterInitialize()
        {
            mainGameState = new MainGameState();
            mainGameState.OnNotification += new GameState.GameStateNotification(mainGameState_OnNotification);
            mainGameState.Load();
        }

        static void mainGameState_OnNotification(string Result)
        {
            // Only "quit" is handled, and other results are ignored. The game state is unloaded
            // before the engine stops.
            switch (Result)
            {
                case "quit":
                    mainGameState.Unload();
                    Engine.Instance.Stop();
                    break;
            }
        }

        #endregion
    }
}
