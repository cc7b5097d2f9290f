/*
 * Renders a team's shirt mesh into an offscreen 512×512 target on every render and then draws that
 * image into the control's Rect through a texture-alpha shader, tinted by modColor.
 * OnLoadGraphicContent must run before OnRender, because it creates the render target and the
 * shader that OnRender uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Custom.Entities;
using Alrotec.XtremeTableSoccer.Logic.Mods;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    class ManPreview : ScreenControl
    {
        RenderTarget2D rt;
        ManMesh man;
        Matrix worldMatrix;
        Shader shader;
        Texture2D tx;

        protected Color modColor = Color.White;

        public ManPreview(Mod.Teams team)
        {
            // The mesh comes from the team's asset folder plus "\\shirt". Its graphics are loaded
            // later, in OnLoadGraphicContent.
            man = new ManMesh(Mod.AssetFolder(team) + "\\shirt");
            worldMatrix = Matrix.Identity;
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            device.SetRenderTarget(0, rt);
            man.Render(worldMatrix, device, false);
            // Resolving before GetTexture makes the texture hold this render's mesh image. The
            // back buffer is then restored so that the sprite is drawn on screen.
            device.ResolveRenderTarget(0);

            tx = rt.GetTexture();
            device.SetRenderTarget(0, null);

            shader.Effect.Begin();
            foreach (var pass in shader.Effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                DrawSpriteUtil(spriteBatch, tx);
                pass.End();
            }
            shader.Effect.End();
        }

        protected override void OnLoadGraphicContent(GraphicsDevice device, ContentManager myLoader)
        {
            rt = new RenderTarget2D(device, 512, 512, 1, device.DisplayMode.Format);
            shader = new Shader("Content\\Shaders\\GUI\\TextureAlpha");
            shader.LoadGraphicsContent(device, myLoader);

            man.LoadGraphicsContent(device, myLoader);
        }

        protected void DrawSpriteUtil(SpriteBatch spriteBatch, Texture2D texture)
        {
            spriteBatch.Draw(texture, Rect, null, modColor, 0, Vector2.Zero, SpriteEffects.None, LayerDepth);
        }
    }
}
