/*
 * Draws one selectable team tile: the team's small logo plus two overlay frames, one for each
 * side. The owner sets CurrentStatus, and each render pass shows at most one overlay to match it.
 * The logo path is built from Mod.AssetFolder(team) with "\\small" appended, so each team needs
 * that asset in its folder. All three tiles share the control's 152 by 143 size, so they sit
 * exactly on top of one another.
 */
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Logic.Mods;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XtremeTableSoccer.Logic;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class TeamControl : ScreenControl
    {
        /// <summary>
        /// Tiles are built and added as children in the constructor and are only toggled on and off
        /// afterwards.
        /// </summary>
        TexturedTile teamLogo;
        TexturedTile localSelector;
        TexturedTile visitorSelector;

        /// <summary>
        /// The value is read only in OnRender, so a change shows up on the next frame drawn.
        /// </summary>
        TeamStatus currentStatus;
        public TeamStatus CurrentStatus
        {
            get { return currentStatus; }
            set { currentStatus = value; }
        }

        public enum TeamStatus
        {
            NotSelected,
            SelectedByLocal,
            SelectedByVisitors
        }

        public TeamControl(Mod.Teams team)
        {
            Width = 152;
            Height = 143;

            localSelector = new TexturedTile("Content\\GUI\\ChooseTeam\\home_team_selector", "Content\\Shaders\\GUI\\AlphaFactor");
            localSelector.Width = 152;
            localSelector.Height = 143;
            AddChildControl(localSelector);

            visitorSelector = new TexturedTile("Content\\GUI\\ChooseTeam\\visitor_team_selector", "Content\\Shaders\\GUI\\AlphaFactor");
            visitorSelector.Width = 152;
            visitorSelector.Height = 143;
            AddChildControl(visitorSelector);

            teamLogo = new TexturedTile(Mod.AssetFolder(team) + "\\small", "Content\\Shaders\\GUI\\TextureAlpha");
            teamLogo.Width = 152;
            teamLogo.Height = 143;
            AddChildControl(teamLogo);
        }

        /// <summary>
        /// Both overlays are hidden first so that switching from one side to the other never leaves
        /// the old frame visible. NotSelected keeps both hidden.
        /// </summary>
        protected override void OnRender(Microsoft.Xna.Framework.Graphics.GraphicsDevice device, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            localSelector.Visible = false;
            visitorSelector.Visible = false;
            switch (currentStatus)
            {
                case TeamStatus.NotSelected:
                    break;

                case TeamStatus.SelectedByLocal:
                    localSelector.Visible = true;
                    break;

                case TeamStatus.SelectedByVisitors:
                    visitorSelector.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Nothing is loaded here; the child tiles carry their own asset paths.
        /// </summary>
        protected override void OnLoadGraphicContent(Microsoft.Xna.Framework.Graphics.GraphicsDevice myDevice, Microsoft.Xna.Framework.Content.ContentManager myLoader)
        {
        }
    }
}
