// Stand-in for the Alrotec XEngine: the forms on screen, in the order they were added.
using Alrotec.XEngine.Input;
using Alrotec.XEngine.Screen.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Alrotec.XEngine.Screen
{
    public class ScreenManager
    {
        #region Fields

        private static readonly Buttons[] keyButtons = new Buttons[]
        {
            Buttons.A, Buttons.B, Buttons.Start, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        private static readonly Form.FormKeys[] keys = new Form.FormKeys[]
        {
            Form.FormKeys.Enter, Form.FormKeys.Back, Form.FormKeys.Start, Form.FormKeys.Up, Form.FormKeys.Down, Form.FormKeys.Left, Form.FormKeys.Right
        };

        private List<Form> forms = new List<Form>();
        private HashSet<Form> initializedForms = new HashSet<Form>();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a form; the first time, initializes it and loads its graphics content with the current content manager.
        /// </summary>
        public void AddForm(Form form)
        {
            if (forms.Contains(form))
                return;
            forms.Add(form);
            if (initializedForms.Add(form))
            {
                form.OnInitialize();
                form.LoadGraphicsContent(Engine.Instance.GraphicDeviceManager.GraphicsDevice, Engine.Instance.ContentManager);
            }
        }

        public void RemoveForm(Form form)
        {
            forms.Remove(form);
        }

        /// <summary>
        /// Gives each form a key press for each button newly pressed this frame on its pads.
        /// </summary>
        internal void HandleKeys()
        {
            foreach (Form form in forms.ToList())
            {
                IEnumerable<GamePadManager> pads = form.GamePadManagers ?? Engine.Instance.InputManger.Pads.Players.Values.ToArray();
                foreach (GamePadManager pad in pads)
                {
                    for (int i = 0; i < keyButtons.Length; i++)
                    {
                        if (forms.Contains(form) && pad.IsNewlyPressed(keyButtons[i]))
                            form.OnKeyPress(keys[i]);
                    }
                }
            }
        }

        internal void Update(float elapsedTime)
        {
            foreach (Form form in forms.ToList())
                form.Update(elapsedTime);
        }

        internal void Render(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            foreach (Form form in forms.ToList())
                form.Render(device, spriteBatch);
        }

        #endregion
    }
}
