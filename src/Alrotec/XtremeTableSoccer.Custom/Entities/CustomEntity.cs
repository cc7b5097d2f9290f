using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Audio;

namespace Alrotec.XtremeTableSoccer.Custom.Entities
{
    /// <summary>
    /// Base for meshes drawn either into the shadow map or with their own shader; both paths go
    /// through drawMesh.
    /// </summary>
    public class CustomEntity:Entity
    {
        #region Fields

        private Shader shadowMapping;

        #endregion

        #region Private Methods

        /// <summary>
        /// The constructor only obtains the shadow-mapping shader from ShaderManager; subclasses
        /// call this from their load step to load its graphics content.
        /// </summary>
        protected void explicitLoadGraphicsContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            shadowMapping.LoadGraphicsContent(myDevice, myLoader);
        }

        #endregion

        #region Constructors

        public CustomEntity()
        {
            shadowMapping = Engine.Instance.ShaderManager.LoadShader("shadowmapping", @"Content\Shaders\Engine\ShadowMapping");
        }

        #endregion

        /// <summary>
        /// The shadow path passes an empty texture array, so no sampler slots are set and whatever
        /// was bound before stays bound.
        /// </summary>
        protected void drawMesh(Matrix worldMatrix,GraphicsDevice myDevice, ModelMesh mesh, Shader shader, Texture2D[] textures, bool IsShadowMapping)
        {
            // validez dacă aparține hărții de umbră
            if (IsShadowMapping)
            {
                // injectez doar matricea de transformare
                shadowMapping.InjectParameters(worldMatrix);

                // desenez mesh-ul cu shader-ul pentru generare
                // de umbre, folosind obiectele derivate din
                // Renderable astfel încât să isi deseneze
                // doar mesh-ul (nu şi textura)
                drawMesh(myDevice, mesh, shadowMapping, new Texture2D[] { });
            }
            else
            {
                // injectez parametrii şi desenez normal
                shader.InjectParameters(worldMatrix);
                drawMesh(myDevice, mesh, shader, textures);
            }
        }

        /// <summary>
        /// Parameters must be injected before this call, since Effect.Begin here applies them to
        /// every pass.
        /// </summary>
        protected void drawMesh(GraphicsDevice myDevice, ModelMesh mesh, Shader shader, Texture2D[] textures)
        {
            // All parts share the mesh index buffer, so it is bound once outside the loops.
            myDevice.Indices = mesh.IndexBuffer;

            shader.Effect.Begin();
            foreach (EffectPass pass in shader.Effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                // desenez mesh-ul după cum a fost exportat din program orice
                // ar fi (dacă el a fost exportat ca triunghiuri, XNA va crede
                // că primeşte un set de triunghiuri), iar pentru linii, la fel
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    // Each part may have its own vertex layout, offset and stride into the shared
                    // vertex buffer, so the source is rebound per part.
                    myDevice.VertexDeclaration = meshPart.VertexDeclaration;
                    myDevice.Vertices[0].SetSource(mesh.VertexBuffer,
                        meshPart.StreamOffset, meshPart.VertexStride);

                    // Texture i goes to sampler i; slots past textures.Length are not touched.
                    for (int i = 0; i < textures.Length; i++)
                        myDevice.Textures[i] = textures[i];

                    // Every part is submitted as a triangle list, so PrimitiveCount is taken as a
                    // triangle count.
                    myDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                        meshPart.BaseVertex, 0, meshPart.NumVertices,
                        meshPart.StartIndex, meshPart.PrimitiveCount);
                }

                pass.End();
            }

            shader.Effect.End();
        }

        /// <summary>
        /// Parameters the effect lacks are skipped, so shaders without specular inputs can go
        /// through the same call.
        /// </summary>
        protected void ApplyNormalParameters(Shader shader, float SpecularPower, float Shininess)
        {
            if (shader.Effect.Parameters["SpecularPower"] != null)
                shader.Effect.Parameters["SpecularPower"].SetValue(SpecularPower);
            if (shader.Effect.Parameters["Shininess"] != null)
                shader.Effect.Parameters["Shininess"].SetValue(Shininess);
        }
    }
}
