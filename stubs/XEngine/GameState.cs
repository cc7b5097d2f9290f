// Stand-in for the Alrotec XEngine: a state of the game, with its own content manager.
using Microsoft.Xna.Framework.Content;

namespace Alrotec.XEngine
{
    public abstract class GameState
    {
        #region Delegates

        public delegate void GameStateNotification(string Result);

        #endregion

        #region Fields

        private ContentManager contentManager = new ContentManager();

        #endregion

        #region Events

        public event GameStateNotification OnNotification;

        #endregion

        #region Properties

        public ContentManager ContentManager
        {
            get { return contentManager; }
        }

        #endregion

        #region Abstract methods

        protected abstract void OnInitialize();
        protected abstract void OnLoad();
        protected abstract void OnUnload();
        protected abstract void OnDestroy();

        #endregion

        #region Methods

        public void Load()
        {
            Console.Out.WriteLine("state " + GetType().Name + " load");
            OnInitialize();
            OnLoad();
        }

        public void Unload()
        {
            Console.Out.WriteLine("state " + GetType().Name + " unload");
            OnUnload();
            OnDestroy();
        }

        protected void Notify(string message)
        {
            Console.Out.WriteLine("notify " + GetType().Name + " " + message);
            if (OnNotification != null)
                OnNotification(message);
        }

        #endregion
    }
}
