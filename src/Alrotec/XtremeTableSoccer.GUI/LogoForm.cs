/*
 * An intro screen that fades a full-screen background and three centred images in and out on one
 * timeline, then notifies "EXIT". The constructor builds four fully transparent tiles and
 * positions them. It registers their alpha key frames on a ControlAnimator and hooks the
 * animator's finish event. OnUpdate drives the animator with each frame's elapsed time, so the
 * sequence advances only while the form is updated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class LogoForm:Form
    {
        private TexturedTile bg, logo, ts,presents;
        private ControlAnimator animator;

        public LogoForm()
        {
            // Layout uses a 1280 by 720 space, which is 640 by 360 doubled. The background fills
            // it and each 628 by 258 image is centred, e.g. X = 640 - 314 = 326 and Y = 360 - 129
            // = 231.
            float width = 640.0f * 2.0f;
            float height = 360.0f * 2.0f;
            bg = new TexturedTile("Content\\GUI\\Intro\\bg", "Content\\Shaders\\GUI\\AlphaFactor");
            bg.Width = width;
            bg.Height = height;
            base.AddChildControl(bg);
            bg.Visible = true;
            // Every tile starts at alpha 0, so nothing shows until its first key frame raises it.
            bg.AlphaFactor = 0.0f;

            logo = new TexturedTile("Content\\GUI\\Intro\\logo", "Content\\Shaders\\GUI\\AlphaFactor");
            logo.Width = 628.0f;
            logo.Height = 258.0f;
            logo.X = width / 2.0f - logo.Width / 2.0f;
            logo.Y = height / 2.0f - logo.Height / 2.0f;
            base.AddChildControl(logo);
            logo.Visible = true;
            logo.AlphaFactor = 0.0f;

            
            presents = new TexturedTile("Content\\GUI\\Intro\\presents", "Content\\Shaders\\GUI\\AlphaFactor");
            presents.Width = 628.0f;
            presents.Height = 258.0f;
            presents.X = width / 2.0f - presents.Width / 2.0f;
            presents.Y = height / 2.0f - presents.Height / 2.0f;
            base.AddChildControl(presents);
            presents.Visible = true;
            presents.AlphaFactor = 0.0f;

            ts = new TexturedTile("Content\\GUI\\Intro\\ts_logo", "Content\\Shaders\\GUI\\AlphaFactor");
            ts.Width = 628.0f;
            ts.Height = 258.0f;
            ts.X = width / 2.0f - ts.Width / 2.0f;
            ts.Y = height / 2.0f - ts.Height / 2.0f;
            base.AddChildControl(ts);
            ts.Visible = true;
            ts.AlphaFactor = 0.0f;

            // create timeline
            animator = new ControlAnimator(12.01f);

            // background
            animator.AddAlphaKeyFrame(bg, 0, 1, 0, 1.0f);

            // logo
            animator.AddAlphaKeyFrame(logo, 1, 2, 0, 1.0f);
            // Each key frame gives a time span followed by two alpha values. Across all calls the
            // order is: background in over 0–1, logo in 1–2 and out 3–4, ts image in 4–5 and out
            // 7–8, presents image in 8–9 and out 10–11, background out 11–12.
            animator.AddAlphaKeyFrame(logo, 3, 4, 1, 0.0f);

            animator.AddAlphaKeyFrame(ts, 4, 5, 0, 1.0f);
            animator.AddAlphaKeyFrame(ts, 7, 8, 1, 0.0f);

            animator.AddAlphaKeyFrame(presents, 8, 9, 0, 1.0f);
            animator.AddAlphaKeyFrame(presents, 10, 11, 1, 0.0f);

            // The animator was created with length 12.01, just past this last span, which ends at
            // 12.
            animator.AddAlphaKeyFrame(bg, 11, 12, 1.0f, 0.0f);

            // When the animator reports completion, the form notifies "EXIT" so its owner can move
            // on.
            animator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(animator_OnAnimationFinished);

            // Black clear colour shows behind the tiles while their alpha is below 1.
            Engine.Instance.ClearColor = Color.Black;
        }

        void animator_OnAnimationFinished()
        {
            base.Notify("EXIT");
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // The animator advances after the base update, by the same elapsed time.
            animator.Animate(elapsedTime);
        }
    }
}
