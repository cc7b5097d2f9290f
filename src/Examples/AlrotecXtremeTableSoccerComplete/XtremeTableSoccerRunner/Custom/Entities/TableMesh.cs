/*
 * Loads and draws the game table from one model whose meshes are sorted by lowercased name into
 * single parts (top, field, middle, lower) and lists (legs, crystal panes, crystal supports, nets,
 * net supports). Five two-slot texture arrays and five shaders are loaded alongside and shared
 * between parts; for example, the middle, lower and leg meshes all use topShader. Render draws in
 * three passes with different device states: opaque parts, then nets with alpha testing, then
 * crystal with blending and no depth writes. LoadGraphicsContent must run first, since Render
 * reads every field it sets.
 */
using System;
using System.Collections.Generic;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Rendering.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Rendering;

namespace Alrotec.XtremeTableSoccer.Custom.Entities
{
    public class TableMesh : CustomEntity, ILoadable, IRenderable
    {

        Model tableModel;

        List<ModelMesh> cristalMeshes;

        List<ModelMesh> legsMeshes;

        List<ModelMesh> cristalAuxMeshes;

        List<ModelMesh> netMeshes;

        List<ModelMesh> netAuxMeshes;

        ModelMesh topPart;

        ModelMesh fieldPart;

        ModelMesh midPart;

        ModelMesh lowerPart;

        Texture2D[] lowerTx;

        Texture2D[] midTx;

        Texture2D[] topTx;

        Texture2D[] fieldTx;

        Texture2D[] cristalTx;

        Shader topShader;

        Shader fieldShader;

        Shader cristalShader;

        Shader cristalAuxShader;

        Shader netShader;

        /// <summary>
        /// Used by every ApplyNormalParameters call in Render, so all table parts get 0.2 for both
        /// values.
        /// </summary>
        float specularPower = 0.2f;

        float shininess = 0.2f;


        #region ILoadable Members

        public void LoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            tableModel = myLoader.Load<Model>("Content\\Tables\\Xtreme\\mesa");

            // The lists are recreated on each load, so loading again replaces the meshes instead
            // of appending duplicates.
            cristalMeshes = new List<ModelMesh>();
            legsMeshes = new List<ModelMesh>();
            cristalAuxMeshes = new List<ModelMesh>();
            netMeshes = new List<ModelMesh>();
            netAuxMeshes = new List<ModelMesh>();


            lowerTx = new Texture2D[2];
            midTx = new Texture2D[2];
            topTx = new Texture2D[2];
            fieldTx = new Texture2D[2];
            cristalTx = new Texture2D[2];

            // In each array, slot 0 holds a colorN asset and slot 1 the matching normalN asset;
            // drawMesh receives them in that order.
            topTx[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\color1");
            topTx[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal1");

            midTx[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\color2");
            midTx[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal2");

            lowerTx[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\color3");
            lowerTx[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal3");

            fieldTx[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\color4");
            fieldTx[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal4");

            cristalTx[0] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\color5");
            cristalTx[1] = myLoader.Load<Texture2D>("Content\\Tables\\Xtreme\\normal5");




            topShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("TopPart", "Content\\Shaders\\Engine\\NormalPlusShadow");
            fieldShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("FieldPart", "Content\\Shaders\\Engine\\NormalPlusShadow");
            cristalShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("CristalPart", "Content\\Shaders\\Engine\\Normal");
            cristalAuxShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("CristalAuxPart", "Content\\Shaders\\Engine\\Normal");
            netShader = Alrotec.XEngine.Engine.Instance.ShaderManager.LoadShader("CristalAuxPart", "Content\\Shaders\\Engine\\Normal");



            // Names are lowercased before matching, so case in the model does not matter. Any
            // unlisted name throws, so a model with an extra or renamed mesh fails to load. For
            // single-part cases, a repeated name leaves the last match in the field.
            foreach (ModelMesh mesh in tableModel.Meshes)
            {
               switch (mesh.Name.ToLower())
                {
                    case "mesa:cristal1":
                    case "mesa:cristal2":
                    case "mesa:cristal3":
                    case "mesa:cristal4":
                        cristalMeshes.Add(mesh);
                        break;
                    case "mesa:soportecristal1":
                    case "mesa:soportecristal2":
                    case "mesa:soportecristal3":
                    case "mesa:soportecristal4":
                    case "mesa:soportecristal5":
                    case "mesa:soportecristal6":
                    case "mesa:soportecristal7":
                        cristalAuxMeshes.Add(mesh);
                        break;
                    case "mesa:partealta":
                        topPart = mesh;
                        break;
                    case "mesa:campo":
                        fieldPart = mesh;
                        break;
                    case "mesa:red1":
                    case "mesa:red2":
                        netMeshes.Add(mesh);
                        break;
                    case "soportes:soportered01":
                    case "soportes:soportered2":
                    case "soportes:soportered3":
                    case "soportes:soportered04":
                    case "soportes:soportered05":
                        netAuxMeshes.Add(mesh);
                        break;
                    case "mesa:partemedia":
                        midPart = mesh;
                        break;
                    case "mesa:pata1":
                    case "mesa:pata2":
                    case "mesa:pata3":
                    case "mesa:pata4":
                        legsMeshes.Add(mesh);
                        break;
                    case "mesa:partebaja":
                        lowerPart = mesh;
                        break;
                    default:
                        throw new Exception(mesh.Name + " mesh not expected here!");
                }
            }
        }

        #endregion

        #region IRenderable Members

        /// <summary>
        /// With isShadowMode set, every render-state block and ApplyNormalParameters call is
        /// skipped and only drawMesh runs, in the same order, so the shadow pass covers the nets
        /// and crystal too.
        /// </summary>
        public void Render(Matrix worldMatrix, GraphicsDevice myDevice , bool isShadowMode )
        {
            if (!isShadowMode)
            {
                // Opaque pass: blending and alpha test off, depth test LessEqual with writes on,
                // so the solid parts fill the depth buffer before anything see-through is drawn.
                myDevice.RenderState.AlphaBlendEnable = false;
                myDevice.RenderState.AlphaTestEnable = false;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
                myDevice.RenderState.DepthBufferWriteEnable = true;
            }

            if (!isShadowMode) ApplyNormalParameters(topShader, specularPower, shininess); 
            drawMesh(worldMatrix, myDevice, topPart,topShader , topTx,isShadowMode);
            if (!isShadowMode) ApplyNormalParameters(fieldShader, specularPower, shininess); 
            drawMesh(worldMatrix, myDevice, fieldPart, fieldShader, fieldTx, isShadowMode);
            // topShader's parameters are reapplied after the field draw; the middle, lower and leg
            // meshes then reuse it with their own textures and no further call.
            if (!isShadowMode) ApplyNormalParameters(topShader, specularPower, shininess);
            drawMesh(worldMatrix, myDevice, midPart, topShader, midTx, isShadowMode);
            drawMesh(worldMatrix, myDevice, lowerPart, topShader, lowerTx, isShadowMode);
            foreach (ModelMesh mesh in legsMeshes)
            {
                drawMesh(worldMatrix, myDevice, mesh, topShader, lowerTx, isShadowMode);
            }

            // Crystal supports and net supports both use cristalAuxShader with midTx; parameters
            // are reapplied before each mesh though the values never change.
            foreach (ModelMesh mesh in cristalAuxMeshes)
            {
                if (!isShadowMode) ApplyNormalParameters(cristalAuxShader, specularPower, shininess); 
                drawMesh(worldMatrix, myDevice, mesh, cristalAuxShader, midTx , isShadowMode);
            }
            foreach (ModelMesh mesh in netAuxMeshes)
            {
                if (!isShadowMode) ApplyNormalParameters(cristalAuxShader, specularPower, shininess); 
                drawMesh(worldMatrix, myDevice, mesh, cristalAuxShader, midTx, isShadowMode);
            }



            // Nets: culling is off so both faces show. Alpha testing with Greater discards texels
            // that fail against the device's reference value, cutting holes without blending.
            // Depth writes stay on, so the crystal drawn next is depth-tested against the net.
            if (!isShadowMode)
            {
                ///Configureing device to render the net,
                myDevice.RenderState.CullMode = CullMode.None;
                myDevice.RenderState.AlphaBlendEnable = false;
                myDevice.RenderState.AlphaTestEnable = true;
                myDevice.RenderState.AlphaFunction = CompareFunction.Greater;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.Less;
                myDevice.RenderState.DepthBufferWriteEnable = true;
            }
            foreach (ModelMesh mesh in netMeshes)
            {
                if (!isShadowMode) ApplyNormalParameters(netShader, specularPower, shininess);
                // The nets take fieldTx rather than an array of their own.
                drawMesh(worldMatrix, myDevice, mesh, netShader, fieldTx, isShadowMode);
            }



            // Crystal is drawn last with blending on using the Add operation; the blend factors
            // are left as the device holds them. With depth writes off, panes are still hidden
            // behind nearer solid parts via LessEqual but do not hide each other, so overlapping
            // panes all blend over what is already drawn.
            if (!isShadowMode)
            {
                //Rendering crystal.
                myDevice.RenderState.CullMode = CullMode.None;
                myDevice.RenderState.AlphaBlendEnable = true;
              
                myDevice.RenderState.AlphaBlendOperation = BlendFunction.Add;
                myDevice.RenderState.AlphaTestEnable = false;
                myDevice.RenderState.DepthBufferEnable = true;
                myDevice.RenderState.DepthBufferFunction = CompareFunction.LessEqual;
                myDevice.RenderState.DepthBufferWriteEnable = false;

            }
            foreach (ModelMesh mesh in cristalMeshes)
            {
                if (!isShadowMode) ApplyNormalParameters(cristalShader, specularPower, shininess);
                drawMesh(worldMatrix, myDevice, mesh, cristalShader, cristalTx,  isShadowMode);
            }
        }

        #endregion
    }
}
