/*
 * A menu entry tile that holds a second texture and draws it in place of the base tile's texture
 * while Selected is true. The extra texture loads after the base content, and Name is a read-only
 * label the owner can match entries by.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Screen.Controls;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class MenuOption:TexturedTile
    {
        #region Fields

        private Texture2D selectedTexture;
        private string selectedTextureAsset;
        private bool selected;
        private string name;

        #endregion

        #region Constructors

        public MenuOption(string name, string textureAsset, string selectedTextureAsset, string shaderAsset):base(textureAsset, shaderAsset)
        {
            this.name = name;
            this.selectedTextureAsset = selectedTextureAsset;
        }

        #endregion

        #region Overrides

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            base.OnLoadGraphicContent(myDevice, myLoader);
            // The asset name comes from the constructor; loading happens after the base so the
            // base tile's own content is ready first.
            selectedTexture = myLoader.Load<Texture2D>(selectedTextureAsset);
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            if (selected)
            {
                // Draws the selected texture through the base tile's shader, wrapping
                // DrawSpriteUtil in that effect's Begin and End.
                shader.Effect.Begin();
                DrawSpriteUtil(spriteBatch, selectedTexture);
                shader.Effect.End();
            }
            else
                base.OnRender(device, spriteBatch);
        }

        #endregion

        #region Publics

        public string Name
        {
            get { return name; }
        }

        public bool Selected
        {
            get { return selected; }
            // A plain flag with no redraw of its own; the change shows on the next OnRender.
            set { selected = value; }
        }

        #endregion
    }
}
