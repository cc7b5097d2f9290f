/*
 * Shows a full-screen loading background with a small dot that pulses in alpha. The dot's fading
 * comes from a ControlAnimator built once in the constructor. OnUpdate advances that animator by
 * the elapsed time, so the pulse only moves while something keeps calling Update on this form.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.GUI.Controls;
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Rendering;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class LoadingForm : Form
    {
        
        TexturedTile bg;
        TexturedTile point;
        ControlAnimator animator;

        public LoadingForm()
            : base()
        {
            bg = new TexturedTile("Content\\GUI\\loading\\bg", "Content\\Shaders\\GUI\\AlphaFactor");
            bg.Width = 1280;
            bg.Height = 720;
            bg.Visible = true;
            bg.AlphaFactor = 1; 
            this.AddChildControl(bg);

            point = new TexturedTile("Content\\GUI\\loading\\point", "Content\\Shaders\\GUI\\AlphaFactor");
            point.Width = 57;
            point.Height = 51;
            point.Y = 515;
            point.X = 619;
            point.Visible = true;
            // The alpha starts at 1, so the dot is fully visible before the first animation step.
            point.AlphaFactor = 1; 

            this.AddChildControl(point);

            createAnimation();
        }

        private void createAnimation()
        {
            animator = new ControlAnimator(0.5f);

            // The five key frames run end to end from 0.0 to 0.5 and swing between 0.3 and 1, so
            // the dot dims and brightens repeatedly across the span.
            animator.AddAlphaKeyFrame( point, 0.0f, 0.1f, 0.3f, 1);
            animator.AddAlphaKeyFrame( point, 0.1f, 0.2f, 1, 0.3f);
            animator.AddAlphaKeyFrame(point, 0.2f, 0.3f, 0.3f, 1);
            animator.AddAlphaKeyFrame( point, 0.3f, 0.4f, 1, 0.3f);
            animator.AddAlphaKeyFrame( point, 0.4f, 0.5f, 0.3f, 1);


            animator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(animator_OnAnimationFinished);
        }

        void animator_OnAnimationFinished()
        {
            animator.Speed = 1;
        }



        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            // Called after the base update so the dot's alpha is set by this frame's time step.
            animator.Animate(elapsedTime);

        }

        

        

    }
}
