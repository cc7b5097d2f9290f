/*
 * Draws the ball model through a normal-map shader, or through the shadow mapping shader inherited
 * from CustomEntity when the shadow flag is set. LoadGraphicsContent must run before Render. It
 * loads the inherited shadow shader, the model, the ball shader and both textures. Render sets
 * device state and lighting parameters for the normal pass only, then hands the mesh to drawMesh,
 * which picks the shader from the flag.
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
    public class BallMesh:CustomEntity,ILoadable,IRenderable
    {
        #region Fields

        private Model ballModel;
        private Shader ballShader;
        /// <summary>
        /// Only Meshes[0] of the ball model is kept and drawn; any further meshes in the model are
        /// ignored.
        /// </summary>
        private ModelMesh ballMesh;

        /// <summary>
        /// Two entries because drawMesh binds each array entry to the texture slot of the same
        /// index, so slots 0 and 1 are filled.
        /// </summary>
        private Texture2D[] ballTx;
        private float specularPower = 4.0f;
        private float shininess = 0.4f;

        #endregion

        #region Constructors

        public BallMesh()
        {
            ballTx = new Texture2D[2];
        }

        #endregion

        #region ILoadable Members

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            // încarc efectul de shadowmapping
            explicitLoadGraphicsContent(myDevice, myLoader);

            // încarc modelul bilei
            ballModel = myLoader.Load<Model>(@"Content\Ball\ball");

            // ajustez modelele exportate
            ballMesh = ballModel.Meshes[0];

            // încarc toate shaderele
            ballShader = Engine.Instance.ShaderManager.LoadShader("ballshader", @"Content\Shaders\Engine\Normal");
            ballShader.LoadGraphicsContent(myDevice, myLoader);

            ballTx[0] = myLoader.Load<Texture2D>(@"Content\Ball\color9");
            ballTx[1] = myLoader.Load<Texture2D>(@"Content\Tables\Xtreme\normal1");
        }

        #endregion

        #region IRenderable Members

        public void Render(Matrix worldMatrix, GraphicsDevice myDevice, bool isShadowMode)
        {
            // reglez starea fizică
            if (!isShadowMode)
            {
                // Shadow passes keep whatever device state the caller left. The normal pass culls
                // counter-clockwise faces, depth-tests with LessEqual and writes depth, and turns
                // off alpha blending and alpha testing.
                myDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
                myDevice.RenderState.DepthBufferWriteEnable = true;
                myDevice.RenderState.AlphaBlendEnable = false;
                myDevice.RenderState.AlphaTestEnable = false;
            }

            // Specular power 4 and shininess 0.4 are written before drawMesh begins the effect,
            // and only when the shader declares those parameters.
            if (!isShadowMode)
                ApplyNormalParameters(ballShader, specularPower, shininess);

            drawMesh(worldMatrix, myDevice, ballMesh, ballShader, ballTx, isShadowMode);
        }

        #endregion
    }
}
