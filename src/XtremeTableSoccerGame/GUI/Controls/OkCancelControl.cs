/*
 * Shows a 310 by 160 tooltip in one of two looks, an allowed one and a denied one. Both textures
 * are stacked as same-sized child tiles, and OnRender makes exactly one of them visible according
 * to CurrentState. A change of state therefore shows only when the control is next rendered.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class OkCancelControl : ScreenControl
    {
        public enum ControlStates
        {
            AceptAllowed,
            AceptDenied
        }

        /// <summary>
        /// The CurrentState setter only stores this value and touches neither tile.
        /// </summary>
        private ControlStates currentState;

        public ControlStates CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }

        TexturedTile aceptTile;
        TexturedTile denyTile;

        public OkCancelControl()
        {
            Width = 310; Height = 160;

            aceptTile = new TexturedTile("Content\\GUI\\Common\\nav_tooltip", "Content\\Shaders\\GUI\\AlphaFactor");
            aceptTile.Width = 310;
            aceptTile.Height = 160;
            AddChildControl(aceptTile);

            denyTile = new TexturedTile("Content\\GUI\\Common\\nav_tooltip_off", "Content\\Shaders\\GUI\\AlphaFactor");
            denyTile.Width = 310;
            denyTile.Height = 160;
            AddChildControl(denyTile);
        }

        /// <summary>
        /// Visibility is reapplied on every render, so the two tiles are never both shown after
        /// this runs.
        /// </summary>
        protected override void OnRender(Microsoft.Xna.Framework.Graphics.GraphicsDevice device, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            if (currentState == ControlStates.AceptAllowed)
            {
                aceptTile.Visible = true;
                denyTile.Visible = false;
            }
            else
            {
                aceptTile.Visible = false;
                denyTile.Visible = true;
            }
        }

        /// <summary>
        /// Left empty because the tiles receive their asset and shader names in the constructor.
        /// </summary>
        protected override void OnLoadGraphicContent(Microsoft.Xna.Framework.Graphics.GraphicsDevice myDevice, Microsoft.Xna.Framework.Content.ContentManager myLoader)
        {

        }
    }
}
