// Stand-in for the Alrotec XEngine: a control of the screen, placed relative to its parent and docked.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XEngine.Screen.Controls
{
    public abstract class ScreenControl
    {
        #region Docking

        [Flags]
        public enum DockingModes
        {
            None = 0,
            Left = 1,
            DockLeft = Left,
            Top = 2,
            Center = 4,
            XCenter = 8,
            XStretch = 16,
            YBottom = 32,
            Right = 64,
            Fill = 128,
            BottomLeft = Left | YBottom,
            DockBottomLeft = BottomLeft,
            BottomRight = Right | YBottom
        }

        #endregion

        #region Fields

        private ScreenControl parent;
        private List<ScreenControl> children = new List<ScreenControl>();
        private float x;
        private float y;
        private float width;
        private float height;
        private bool visible = true;
        private DockingModes dockMode = DockingModes.None;
        private float layerDepth;
        private GraphicsDevice loadedDevice;
        private ContentManager loadedContent;

        #endregion

        #region Properties

        public float X
        {
            get { return x; }
            set { x = value; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public DockingModes DockMode
        {
            get { return dockMode; }
            set { dockMode = value; }
        }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        /// <summary>
        /// The control's place on the screen: X and Y from the parent's corner; docked to the screen's
        /// right or bottom edge, X or Y from that edge; stretched or filled, the screen's width or size.
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                Rectangle area = new Rectangle(0, 0, 1280, 720);
                Rectangle parentRect = parent == null ? area : parent.Rect;
                float left = parentRect.X + x;
                float top = parentRect.Y + y;
                float w = width;
                float h = height;
                if ((dockMode & DockingModes.Fill) != 0)
                {
                    left = area.X;
                    top = area.Y;
                    w = area.Width;
                    h = area.Height;
                }
                if ((dockMode & DockingModes.XStretch) != 0)
                {
                    left = area.X;
                    w = area.Width;
                }
                if ((dockMode & DockingModes.Right) != 0)
                    left = area.X + area.Width - w - x;
                if ((dockMode & DockingModes.YBottom) != 0)
                    top = area.Y + area.Height - h - y;
                return new Rectangle((int)Math.Round(left), (int)Math.Round(top), (int)Math.Round(w), (int)Math.Round(h));
            }
        }

        #endregion

        #region Abstract methods

        protected abstract void OnRender(GraphicsDevice device, SpriteBatch spriteBatch);
        protected abstract void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader);

        #endregion

        #region Methods

        /// <summary>
        /// Adds a child control; if this control is already loaded, the child is loaded too.
        /// </summary>
        public void AddChildControl(ScreenControl control)
        {
            control.parent = this;
            children.Add(control);
            if (loadedContent != null)
                control.LoadGraphicsContent(loadedDevice, loadedContent);
        }

        protected virtual void OnUpdate(float elapsedTime)
        {
        }

        /// <summary>
        /// Updates the control, then its children.
        /// </summary>
        public void Update(float elapsedTime)
        {
            OnUpdate(elapsedTime);
            foreach (ScreenControl child in children.ToList())
                child.Update(elapsedTime);
        }

        /// <summary>
        /// Renders the control, then its visible children; nothing when it is hidden.
        /// </summary>
        public void Render(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            if (!visible)
                return;
            OnRender(device, spriteBatch);
            foreach (ScreenControl child in children.ToList())
                child.Render(device, spriteBatch);
        }

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            loadedDevice = myDevice;
            loadedContent = myLoader;
            OnLoadGraphicContent(myDevice, myLoader);
            foreach (ScreenControl child in children.ToList())
                child.LoadGraphicsContent(myDevice, myLoader);
        }

        #endregion
    }
}
