/*
 * Draws a stick model as two meshes, a bar and a hand part. Each part uses a shader requested
 * under its own name from the same normal-map asset, and both share one texture pair.
 * LoadGraphicsContent has to run first to fill the meshes, shaders and textures. Render sets
 * device state and lighting parameters only for the normal pass, then draws both parts through
 * drawMesh, which switches to the inherited shadow mapping shader when the shadow flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Audio;
using Alrotec.XtremeTableSoccer.Logic.BallDecorations;
using Alrotec.XEngine.Rendering.Interfaces;

namespace Alrotec.XtremeTableSoccer.Custom.Entities
{
    public class StickMesh:CustomEntity,ILoadable,IRenderable
    {
        #region Fields

        private Model stickModel;
        private Shader stickShader,handShader;
        private ModelMesh stickPart,handPart;

        private Texture2D[] stickTx;
        private float specularPower = 4.0f;
        private float shininess = 0.4f;

        #endregion

        #region Constructors

        public StickMesh()
        {
            // Two slots, matching the two texture indices drawMesh binds for each mesh part.
            stickTx = new Texture2D[2];
        }

        #endregion

        #region ILoadable Members

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            // încarc modelul stickului
            stickModel = myLoader.Load<Model>(@"Content\Tables\Xtreme\barra");
            

            // ajustez modelele exportate
            stickPart = stickModel.Meshes[0];
            // Meshes[1] requires the model to hold at least two meshes; any mesh past index 1 is
            // never drawn.
            handPart = stickModel.Meshes[1];

            // încarc toate shaderele
            stickShader = Engine.Instance.ShaderManager.LoadShader("stickshader", @"Content\Shaders\Engine\Normal");
            handShader = Engine.Instance.ShaderManager.LoadShader("handshader", @"Content\Shaders\Engine\Normal");

            stickTx[0] = myLoader.Load<Texture2D>(@"Content\Tables\Xtreme\color2");
            stickTx[1] = myLoader.Load<Texture2D>(@"Content\Tables\Xtreme\normal2");
        }

        #endregion

        #region IRenderable Members

        public void Render(Matrix worldMatrix, GraphicsDevice myDevice, bool isShadowMode)
        {
            // reglez starea fizică
            if (!isShadowMode)
            {
                // The normal pass culls counter-clockwise faces, uses LessEqual depth testing with
                // writes, and disables alpha blending and testing; shadow passes leave device
                // state untouched.
                myDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
                myDevice.RenderState.DepthBufferWriteEnable = true;
                myDevice.RenderState.AlphaBlendEnable = false;
                myDevice.RenderState.AlphaTestEnable = false;
            }

            // Parameters are set per part just before its draw, because each drawMesh call begins
            // and ends that part's effect.
            if (!isShadowMode)
                ApplyNormalParameters(stickShader, specularPower, shininess);

            drawMesh(worldMatrix, myDevice, stickPart, stickShader, stickTx, isShadowMode);

            if (!isShadowMode)
                ApplyNormalParameters(handShader, specularPower, shininess);

            // The hand reuses stickTx, so both parts are drawn with the same two textures and the
            // same specular values.
            drawMesh(worldMatrix, myDevice, handPart, handShader, stickTx, isShadowMode);
        }

        #endregion
    }
}
