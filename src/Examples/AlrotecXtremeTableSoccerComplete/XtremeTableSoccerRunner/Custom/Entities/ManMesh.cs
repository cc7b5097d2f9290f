/*
 * Draws one table-soccer figure from a single model split into three named meshes, each with its
 * own shader and a pair of textures. LoadGraphicsContent must run before Render: it loads the
 * model, shaders and textures and binds the mesh fields by name. Render then draws the body, shirt
 * and head through the inherited drawMesh helper. Only the head shader reads IsSelected and
 * SelectedColor, through a parameter callback, so toggling selection changes the head's look
 * without reloading anything.
 */
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Rendering.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Rendering;

namespace Alrotec.XtremeTableSoccer.Custom.Entities
{
    public class ManMesh : CustomEntity, ILoadable, IRenderable
    {

        /// <summary>
        /// Keeps its default value until SelectedColor is assigned; only the head handler reads it.
        /// </summary>
        Vector4 selectedColor;

        bool selected;

        /// <summary>
        /// Asset path for the shirt's first texture slot, given to the constructor; every other
        /// texture path is fixed in LoadGraphicsContent.
        /// </summary>
        string shirtTextureAsset = "";

        /// <summary>
        /// The four lighting values below are written into the head shader by
        /// headShader_OnSetShaderParameters: 2 and 1 while selected, 0.1 and 0.1 otherwise.
        /// </summary>
        float selectedSpecular = 2;

        float unselectedSpecular = 0.1f;

        float selectedShinniness = 1;

        float unselectedShinnines = 0.1f;

        Vector4 unselectedColor = new Vector4(0, 0, 0, 1);



        #region ILoadable Members

        Model manModel;

        ModelMesh headMesh;

        ModelMesh bodyMesh;

        ModelMesh shirtMesh;

        Shader headShader;

        Shader bodyShader;

        Shader shirtShader;

        Texture2D[] headTextures;

        Texture2D[] bodyTextures;

        Texture2D[] shirtTextures;



        /// <summary>
        /// Only sizes the three two-slot texture arrays and stores the shirt asset; the meshes stay
        /// null until LoadGraphicsContent runs.
        /// </summary>
        public ManMesh( string shirtTextureAsset )
        {
            headTextures = new Texture2D[2];
            bodyTextures = new Texture2D[2];
            shirtTextures = new Texture2D[2];
            this.shirtTextureAsset = shirtTextureAsset;
        }


        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            manModel = myLoader.Load<Model>("Content\\Tables\\Xtreme\\muneco");

            headShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("headshader", "Content\\Shaders\\Man\\NormalPlusColor");
            // Each time this shader raises its parameter event, the selection-dependent values are
            // written; the body and shirt shaders have no handler and get their values from
            // ApplyNormalParameters in Render.
            headShader.OnSetShaderParameters += new Shader.ShaderParameterMethod(headShader_OnSetShaderParameters);

            bodyShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("bodyshader", "Content\\Shaders\\Engine\\Normal");
            shirtShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("shirtshader","Content\\Shaders\\Engine\\Normal");

            headTextures[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\cabeza");
            headTextures[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal6");

            bodyTextures[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\pierna");
            bodyTextures[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal7");

            // Slot 0 comes from the per-instance asset, so figures can wear different shirts while
            // sharing every other asset.
            shirtTextures[0] = myLoader.Load<Texture2D>(shirtTextureAsset);
            shirtTextures[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal8");
	


            // Names are matched exactly and case-sensitively; other meshes are ignored, and a
            // missing name leaves its field null. The mesh named MunecoPiernas is stored as
            // shirtMesh.
            foreach (ModelMesh mesh in manModel.Meshes)
            {
                switch (mesh.Name)
                {
                    case "MunecoTronco":
                        bodyMesh = mesh;
                        break;

                    case "MunecoCabeza":
                        headMesh = mesh;
                        break;

                    case "MunecoPiernas":
                        shirtMesh = mesh;
                        break;

                }
            }
        }

        /// <summary>
        /// Each parameter is null-checked, so an effect lacking DiffuseColor, SpecularPower or
        /// Shininess just skips that value.
        /// </summary>
        void headShader_OnSetShaderParameters(Effect shader)
        {
            if (IsSelected)
            {
                if (shader.Parameters["DiffuseColor"] != null)
                {
                    shader.Parameters["DiffuseColor"].SetValue(selectedColor);
                }
                if (shader.Parameters["SpecularPower"] != null)
                {
                    shader.Parameters["SpecularPower"].SetValue(selectedSpecular);
                }
                if (shader.Parameters["Shininess"] != null)
                {
                    shader.Parameters["Shininess"].SetValue(selectedShinniness);
                }
            }
            else
            {
                if (shader.Parameters["DiffuseColor"] != null)
                {
                    shader.Parameters["DiffuseColor"].SetValue(unselectedColor);
                }
                if (shader.Parameters["SpecularPower"] != null)
                {
                    shader.Parameters["SpecularPower"].SetValue(unselectedSpecular);
                }
                if (shader.Parameters["Shininess"] != null)
                {
                    shader.Parameters["Shininess"].SetValue(unselectedShinnines);
                }
            }
        }




        #endregion

        #region Customs Members

        public Vector4 SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        public bool IsSelected
        {
            get { return selected; }
            set { selected = value; }
        }

        #endregion


        #region IRenderable Members

        /// <summary>
        /// In shadow mode no render state or lighting parameter is touched; the meshes are only
        /// passed on with the flag.
        /// </summary>
        public void Render(Microsoft.Xna.Framework.Matrix worldMatrix, Microsoft.Xna.Framework.Graphics.GraphicsDevice myDevice, bool isShadowMode)
        {

            if (!isShadowMode)
            {

                myDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
                myDevice.RenderState.DepthBufferWriteEnable = true;
            }

            if (!isShadowMode) ApplyNormalParameters(bodyShader, 0.2f, 0.2f);
            
            drawMesh(worldMatrix, myDevice, bodyMesh, bodyShader, shirtTextures, isShadowMode);
            if (!isShadowMode) ApplyNormalParameters(shirtShader, 0.2f, 0.2f);
            drawMesh(worldMatrix, myDevice, shirtMesh, shirtShader, bodyTextures, isShadowMode);
            // The head gets no ApplyNormalParameters call; its lighting comes from the subscribed
            // handler.
            drawMesh(worldMatrix, myDevice, headMesh, headShader, headTextures, isShadowMode);
        }

        #endregion
    }
}
