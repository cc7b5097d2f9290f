using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Rendering;
using Alrotec.XEngine.Rendering.Objects;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Audio;

namespace Alrotec.XtremeTableSoccer.Custom.Post
{
    /// <summary>
    /// Bloom: bright parts go into a downsampled target, are blurred horizontally then vertically,
    /// and are combined with the scene.
    /// </summary>
    public class BloomPostProcessor:PostProcessor
    {
        /// <summary>
        /// Efectul de blur gaussian.
        /// </summary>
        private Effect gaussian;

        /// <summary>
        /// Efectul de SaturateFrom.
        /// </summary>
        private Effect saturate;

        /// <summary>
        /// Downsampling la render target, float pe post process.
        /// Cu cât e mai mare downsampling-ul, cu atât Bloom-ul va fi mai tare.
        /// </summary>
        private float downSampling = 2.0f;

        /// <summary>
        /// Render target-ul temporar 1.
        /// </summary>
        private RenderTarget2D renderTarget1;

        /// <summary>
        /// Render target-ul temporar 2.
        /// </summary>
        private RenderTarget2D renderTarget2;

        /// <summary>
        /// Limita de saturare pentru bloom.
        /// </summary>
        private float bloomThreshold = 0.2f;

        public BloomPostProcessor()
            : base(@"Content\Shaders\Post\Bloom\Combine")
        {
        }

        public override void LoadGraphicsContent(GraphicsDevice device, ContentManager loader)
        {
            base.LoadGraphicsContent(device, loader);

            // încarc shaderele
            saturate = loader.Load<Effect>(@"Content\Shaders\Post\Bloom\Saturate");
            gaussian = loader.Load<Effect>(@"Content\Shaders\Post\Bloom\GaussianBlur");

            // încarc render target-urile de downsampling
            renderTarget1 = new RenderTarget2D(device,
                device.Viewport.Width / (int)downSampling, device.Viewport.Height / (int)downSampling,
                1, device.DisplayMode.Format);
            // Sizes use integer division by (int)downSampling: a 1280 by 720 viewport gives 640 by
            // 360, and a fractional value such as 2.5 acts as 2. Both targets have the same size,
            // so one subRectangle serves every pass.
            renderTarget2 = new RenderTarget2D(device,
                device.Viewport.Width / (int)downSampling, device.Viewport.Height / (int)downSampling,
                1, device.DisplayMode.Format);
        }

        protected override void drawOnPreviousProcessor(GraphicsDevice device, PostProcessor previousProcessor)
        {
            // resolve rt-ul din postprocessor
            resolveRenderTarget(device);

            // salvez depth buffer şi îl golesc
            DepthStencilBuffer oldStencilBuffer = device.DepthStencilBuffer;
            // The depth buffer is detached while drawing into the smaller targets and reattached
            // at the end, so later drawing keeps it.
            device.DepthStencilBuffer = null;

            // Quads cover only the downsampled area, which matches the render target size.
            Rectangle subRectangle = new Rectangle(0, 0, device.Viewport.Width / (int)downSampling, device.Viewport.Height / (int)downSampling);

            // trec în render target-ul de downsampling #1
            // şi aplic efectul de saturate
            device.SetRenderTarget(0, renderTarget1);
            saturate.Parameters["BloomThreshold"].SetValue(bloomThreshold);
            renderQuad(device, saturate, renderTarget.GetTexture(), subRectangle);
            // Each target is resolved before the next pass reads its texture.
            device.ResolveRenderTarget(0);

            // trec la render target-ul de downsampling #2
            // şi aplic blur-ul peste textura saturată pe post-processor
            device.SetRenderTarget(0, renderTarget2);
            {
                // aplic blur-ul orizontal peste rt 2
                SetBlurEffectParameters(1.0f/device.Viewport.Width, 0);
                // Reads the saturated image from render target 1 and writes the horizontal blur
                // into render target 2.
                renderQuad(device, gaussian, renderTarget1.GetTexture(), subRectangle);
                device.ResolveRenderTarget(0);
            }

            // trec înapoi la render target-ul 1
            // şi aplic blur-ul vertical
            device.SetRenderTarget(0, renderTarget1);
            SetBlurEffectParameters(0, 1.0f/device.Viewport.Height);
            // The saturated image in render target 1 is no longer needed, so the vertical pass
            // writes over it.
            renderQuad(device, gaussian, renderTarget2.GetTexture(), subRectangle);
            // After this resolve, render target 1 holds the blurred bloom that the combine pass
            // reads through sampler 1.
            device.ResolveRenderTarget(0);

            // trec pe render target-ul principal
            device.SetRenderTarget(0, null);

            // pun textura rezultată din gaussian blur
            device.Textures[1] = renderTarget1.GetTexture();

            // aplic combine-shaderul pe ecran
            renderQuad(device, shaderEffect, renderTarget.GetTexture());


            // resetez depth buffer-ul
            device.DepthStencilBuffer = oldStencilBuffer;
        }

        /// <summary>
        /// The render targets are disposed after the base cleanup and dropped, so they are not
        /// reused.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
            renderTarget1 = null;
            renderTarget2 = null;
        }

        /// <summary>
        /// Sets weight and offsets for gaussian blur shader
        /// </summary>
        /// <param name="dx">Horizontal offset.</param>
        /// <param name="dy">Vertical offset.</param>
        private void SetBlurEffectParameters(float dx, float dy)
        {
            // Look up the sample weight and offset effect parameters.
            EffectParameter weightsParameter, offsetsParameter;

            weightsParameter = gaussian.Parameters["SampleWeights"];
            offsetsParameter = gaussian.Parameters["SampleOffsets"];

            // Look up how many samples our gaussian blur effect supports.
            int sampleCount = weightsParameter.Elements.Count;

            // Create temporary arrays for computing our filter settings.
            float[] sampleWeights = new float[sampleCount];
            Vector2[] sampleOffsets = new Vector2[sampleCount];

            // The first sample always has a zero offset.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = new Vector2(0);

            // Maintain a total of all the weights,
            // so we can normalize them
            float totalWeights = sampleWeights[0];

            // Add pairs of additional sample taps, positioned
            // along a line in both directions from the center.
            for (int i = 0; i < sampleCount / 2; i++)
            {
                // Store weights for the positive and negative taps.
                float weight = ComputeGaussian(i + 1);

                // Pairs fill indices 1 to 2 * (sampleCount / 2), so the effect's array needs an
                // odd length: with 15, i runs from 0 to 6 and the last pair is 13 and 14.
                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;

                totalWeights += weight * 2;

                // To get the maximum amount of blurring from a limited number of
                // pixel shader samples, we take advantage of the bilinear filtering
                // hardware inside the texture fetch unit. If we position our texture
                // coordinates exactly halfway between two texels, the filtering unit
                // will average them for us, giving two samples for the price of one.
                // This allows us to step in units of two texels per sample, rather
                // than just one at a time. The 1.5 offset kicks things off by
                // positioning us nicely in between two texels.
                float sampleOffset = i * 2 + 1.5f;

                // The offset scales dx or dy, only one of which is non-zero per call: i = 0 gives
                // 1.5 and i = 1 gives 3.5.
                Vector2 delta = new Vector2(dx, dy) * sampleOffset;

                // Store texture coordinate offsets for the positive and negative taps.
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // Normalize the list of sample weightings, so they will always sum to one.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                // Once the weights sum to one, the constant factor in ComputeGaussian cancels and
                // only the exponent shapes the kernel.
                sampleWeights[i] /= totalWeights;
            }

            // Tell the effect about our new filter settings.
            weightsParameter.SetValue(sampleWeights);
            offsetsParameter.SetValue(sampleOffsets);
        }

        /// <summary>
        /// Computes a single weight for the gaussian formula.
        /// </summary>
        private float ComputeGaussian(float n)
        {
            // With theta 4 the exponent is -n * n / 32: n = 1 gives about 0.97 of the centre
            // weight, n = 4 about 0.61 and n = 8 about 0.14.
            float theta = 4.0f;

            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) *
                           Math.Exp(-(n * n) / (2 * theta * theta)));
        }
    }
}
