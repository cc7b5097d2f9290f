/*
 * Runs an options panel: a four-entry menu, three 0–100 slider bars and three decor images, all
 * built in the constructor. While Starting, controlsAnimator fades the bars in. In Menu, HandleKey
 * moves the selection or nudges the selected bar, and choosing back reverses the same animator
 * into Exiting. showElements ties each menu entry to its bar and decor, starting one decor fade-in
 * and the previous decor's fade-out; finish handlers then clear those references. When the exit
 * fade ends, onBack is raised and Initialize rearms the control for the next fade-in.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Alrotec.XEngine;
using Alrotec.XEngine.Screen.Controls;
using static Alrotec.XEngine.Screen.Controls.Form;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class OptionsMenuControl : ScreenControl
    {
        public delegate void OptionsMenuNotification();
        /// <summary>
        /// Raised when the exit fade of the bars finishes, just before the control resets itself
        /// for its next appearance.
        /// </summary>
        public event OptionsMenuNotification onBack;

        private enum OptionMenuStates
        {
            Starting,
            Menu,
            Exiting,
            changingOption
        }

        /// <summary>
        /// Starts as "back", which has no decor, so the first showElements call starts no fade-out.
        /// </summary>
        private string previousOption = "back";
        /// <summary>
        /// Defaults to Starting, the first enum value, so the fade-in begins on the first Update
        /// after construction.
        /// </summary>
        private OptionMenuStates currentState;
        private Controls.Menu menu;
        private TexturedTile menuBg;
        private TexturedTile Bg;
        private Controls.SlideBar sbFxVolume;
        private Controls.SlideBar sbMusicVolume;
        private Controls.SlideBar sbContrast;
        private TexturedTile decorMusic;
        private TexturedTile decorAudio;
        private TexturedTile decorVideo;
        private ControlAnimator controlsAnimator;
        private ControlAnimator decorAudioAnimator;
        private ControlAnimator decorVideoAnimator;
        private ControlAnimator decorMusicAnimator;
        /// <summary>
        /// Decor animators running forward and backward; Update advances whichever is non-null, and
        /// each finish handler clears its own field.
        /// </summary>
        private ControlAnimator currentDecorAppearingAnimator;
        private ControlAnimator currentDecorDisappearingAnimator;

        public OptionsMenuControl()
        {
            
            this.Width = 915;
            this.Height = 636;
            Bg = new TexturedTile("Content\\GUI\\OptionsMenu\\op_frame", "Content\\Shaders\\GUI\\TextureAlpha");
            this.AddChildControl(Bg);
            Bg.X = 0f;
            Bg.Y = 0f;
            Bg.Width = Width;
            Bg.Height = Height;
            menuBg = new TexturedTile("Content\\GUI\\OptionsMenu\\op_menu_bg", "Content\\Shaders\\GUI\\TextureAlpha");
            this.AddChildControl(menuBg);
            menuBg.DockMode = DockingModes.DockLeft;
            menuBg.X = 50;
            menuBg.Y = 20;
            menuBg.Width = 347;

            menu = new Controls.Menu();
            this.AddChildControl(menu);
            menu.OptionShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";
            menu.BarShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";
            menu.BarTextureAsset = "Content\\GUI\\OptionsMenu\\op_menu_bar";
            menu.OptionSeparation = 50;
            menu.DockMode = DockingModes.DockLeft;
            menu.X = 90;
            menu.Y = 62;
            menu.OptionHeight = 59;
            menu.OptionWidth = 300;
            menu.BarWidth = 307;
            menu.BarHeight = 59;

            // These names are what showElements and HandleKey compare against to pick the bar, the
            // decor and the exit action.
            menu.AddMenuOption("musicvolume", "Content\\GUI\\OptionsMenu\\op_music_volume_normal", "Content\\GUI\\OptionsMenu\\op_music_volume_selected");
            menu.AddMenuOption("fxvolume", "Content\\GUI\\OptionsMenu\\op_fx_volume_normal", "Content\\GUI\\OptionsMenu\\op_fx_volume_selected");
            menu.AddMenuOption("contrast", "Content\\GUI\\OptionsMenu\\op_contrast_normal", "Content\\GUI\\OptionsMenu\\op_contrast_selected");
            menu.AddMenuOption("back", "Content\\GUI\\OptionsMenu\\op_back_normal", "Content\\GUI\\OptionsMenu\\op_back_selected");


            #region Decors
            decorVideo = new TexturedTile("Content\\GUI\\OptionsMenu\\op_decor_contrast", "Content\\Shaders\\GUI\\AlphaFactor");
            this.AddChildControl(decorVideo);
            // Decors start fully transparent; only the decor animators make them visible.
            decorVideo.AlphaFactor = 0.0f;
            decorVideo.DockMode = DockingModes.DockLeft;
            decorVideo.X = 610;
            decorVideo.Y = 62;
            decorVideo.Width = 300;
            decorVideo.Height = 228;

            decorAudio = new TexturedTile("Content\\GUI\\OptionsMenu\\op_decor_audio", "Content\\Shaders\\GUI\\AlphaFactor");
            this.AddChildControl(decorAudio);
            decorAudio.AlphaFactor = 0.0f;
            decorAudio.DockMode = DockingModes.DockLeft;
            decorAudio.X = 600;
            decorAudio.Y = 62;
            decorAudio.Width = 315;
            decorAudio.Height = 346;

            decorMusic = new TexturedTile("Content\\GUI\\OptionsMenu\\op_decor_music", "Content\\Shaders\\GUI\\AlphaFactor");
            this.AddChildControl(decorMusic);
            decorMusic.AlphaFactor = 0.0f;
            decorMusic.DockMode = DockingModes.DockLeft;
            decorMusic.X = 600;
            decorMusic.Y = 62;
            decorMusic.Width = 161;
            decorMusic.Height = 153;
            #endregion

            sbMusicVolume = new Controls.SlideBar("Content\\GUI\\OptionsMenu\\slider_bg", "Content\\Shaders\\GUI\\AlphaFactor", "Content\\GUI\\OptionsMenu\\slider_controller_normal", "Content\\GUI\\OptionsMenu\\slider_controller_selected", "Content\\Shaders\\GUI\\AlphaFactor");
            sbMusicVolume.X = 490;
            sbMusicVolume.Y = 62;
            sbMusicVolume.Height = 30;
            sbMusicVolume.Width = 305;
            sbMusicVolume.CursorHeight = 45;
            sbMusicVolume.CursorWidth = 45;
            // Each bar spans 0 to 100 and starts at 50; Left and Right in HandleKey change it by 1
            // per press.
            sbMusicVolume.MinValue = 0;
            sbMusicVolume.MaxValue = 100;
            sbMusicVolume.Value = 50;
            // Replaced by showElements at the end of the constructor, which sets Selected from the
            // menu's current option.
            sbMusicVolume.Selected = true;
            sbMusicVolume.Visible = true;
            // Bars start transparent and are faded in by controlsAnimator.
            sbMusicVolume.AlphaFactor = 0.0f;
            this.AddChildControl(sbMusicVolume);

            sbFxVolume = new Controls.SlideBar("Content\\GUI\\OptionsMenu\\slider_bg", "Content\\Shaders\\GUI\\AlphaFactor", "Content\\GUI\\OptionsMenu\\slider_controller_normal", "Content\\GUI\\OptionsMenu\\slider_controller_selected", "Content\\Shaders\\GUI\\AlphaFactor");
            sbFxVolume.X = 490;
            sbFxVolume.Y = 112;
            sbFxVolume.Height = 30;
            sbFxVolume.Width = 305;
            sbFxVolume.CursorHeight = 45;
            sbFxVolume.CursorWidth = 45;
            sbFxVolume.MinValue = 0;
            sbFxVolume.MaxValue = 100;
            sbFxVolume.Value = 50;
            sbFxVolume.Visible = true;
            sbFxVolume.AlphaFactor = 0.0f;
            this.AddChildControl(sbFxVolume);

            sbContrast = new Controls.SlideBar("Content\\GUI\\OptionsMenu\\slider_bg", "Content\\Shaders\\GUI\\AlphaFactor", "Content\\GUI\\OptionsMenu\\slider_controller_normal", "Content\\GUI\\OptionsMenu\\slider_controller_selected", "Content\\Shaders\\GUI\\AlphaFactor");
            sbContrast.X = 490;
            sbContrast.Y = 162;
            sbContrast.Height = 30;
            sbContrast.Width = 305;
            sbContrast.CursorHeight = 45;
            sbContrast.CursorWidth = 45;
            sbContrast.MinValue = 0;
            sbContrast.MaxValue = 100;
            sbContrast.Value = 50;
            sbContrast.Visible = true;
            sbContrast.AlphaFactor = 0.0f;
            this.AddChildControl(sbContrast);

            CreateControlAnimations();
            // Must run after CreateControlAnimations, since it picks decor animators by reference.
            showElements();
            
        }

        internal void HandleKey(FormKeys key)
        {
            // Input is ignored while fading in or out, so selection and values cannot change
            // mid-animation.
            if (currentState == OptionMenuStates.Menu)
            {
                switch (key)
                {
                    case FormKeys.Up:
                        menu.SelectPreviousOption();
                        // Re-syncs which bar takes Left/Right and swaps the decor fade.
                        showElements();
                        break;
                    case FormKeys.Down:
                        menu.SelectNextOption();
                        showElements();
                        break;
                    case FormKeys.Left:

                        // showElements leaves at most one bar Selected, since each flag compares
                        // the name with a different string; on back no bar moves.
                        if (sbMusicVolume.Selected) sbMusicVolume.Value -= 1;
                        else if (sbFxVolume.Selected) sbFxVolume.Value -= 1;
                        else if (sbContrast.Selected) sbContrast.Value -= 1;

                        break;
                    case FormKeys.Right:
                        if (sbMusicVolume.Selected) sbMusicVolume.Value += 1;
                        else if (sbFxVolume.Selected) sbFxVolume.Value += 1;
                        else if (sbContrast.Selected) sbContrast.Value += 1;
                        break;
                    case FormKeys.Start:

                        // Only back acts on Start; the other entries are adjusted with Left and
                        // Right.
                        if (this.menu.SelectedOption.Name == "back")
                        {
                            // Plays the bar fade-in backward; when it ends,
                            // appearingAnimator_OnAnimationFinished sees Exiting and raises
                            // onBack.
                            this.controlsAnimator.Speed = -1.0f;
                            this.currentState = OptionMenuStates.Exiting;
                        }
                        break;
                }
            }

        }


        /// <summary>
        /// Brings bars and decors in line with the menu's selection; called after each selection
        /// change, at construction and on reset.
        /// </summary>
        private void showElements()
        {
            sbMusicVolume.Selected = (this.menu.SelectedOption.Name == "musicvolume");
            sbFxVolume.Selected = (this.menu.SelectedOption.Name == "fxvolume");
            sbContrast.Selected = (this.menu.SelectedOption.Name == "contrast");
            // All decors are cleared at once, so a decor still mid-fade when the selection moves
            // again does not linger.
            decorMusic.AlphaFactor = 0f;
            decorAudio.AlphaFactor = 0f;
            decorVideo.AlphaFactor = 0f;

            // Removal with a fresh delegate works because delegates compare equal by target and
            // method; without it the old animator would keep calling this handler.
            if (currentDecorDisappearingAnimator != null)
                currentDecorDisappearingAnimator.OnAnimationFinished -= new ControlAnimator.ControlAnimatorNotification(currentDecorDisappearingAnimator_OnAnimationFinished);
            currentDecorDisappearingAnimator = null;

            // The outgoing decor comes from the option selected before this call; Speed -1 runs
            // its alpha keyframe backward.
            if (previousOption=="musicvolume" )
                currentDecorDisappearingAnimator = decorMusicAnimator;
            if (previousOption == "fxvolume")
                currentDecorDisappearingAnimator = decorAudioAnimator;
            if (previousOption == "contrast")
                currentDecorDisappearingAnimator = decorVideoAnimator;

            if (currentDecorDisappearingAnimator != null)
            {
                currentDecorDisappearingAnimator.Speed = -1;
                currentDecorDisappearingAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(currentDecorDisappearingAnimator_OnAnimationFinished);
            }
            if (currentDecorAppearingAnimator != null)
                currentDecorAppearingAnimator.OnAnimationFinished -= new ControlAnimator.ControlAnimatorNotification(currentDecorAppearingAnimator_OnAnimationFinished);
            currentDecorAppearingAnimator = null;

            // If the selection did not change, the same animator lands in both fields and ends
            // with Speed 1, because this assignment comes last.
            if (this.menu.SelectedOption.Name == "musicvolume")
                currentDecorAppearingAnimator = decorMusicAnimator;
            if (this.menu.SelectedOption.Name == "fxvolume")
                currentDecorAppearingAnimator = decorAudioAnimator;
            if (this.menu.SelectedOption.Name == "contrast")
                currentDecorAppearingAnimator = decorVideoAnimator;

            if (currentDecorAppearingAnimator != null)
            {
                currentDecorAppearingAnimator.Speed = 1;
                currentDecorAppearingAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(currentDecorAppearingAnimator_OnAnimationFinished);
            }

            // Remembered so the next call knows which decor to fade out.
            previousOption = menu.SelectedOption.Name;
        }

        void currentDecorDisappearingAnimator_OnAnimationFinished()
        {
            // Detaches itself and clears the field so Update stops advancing this animator; the
            // finally clears it even if the removal throws.
            try
            {
                currentDecorDisappearingAnimator.OnAnimationFinished -= new ControlAnimator.ControlAnimatorNotification(currentDecorDisappearingAnimator_OnAnimationFinished);
            }
            catch (Exception)
            {
                Engine.Instance.DebugWriter.WriteLine("EXCEPTION: currentDecorDisappearingAnimator_OnAnimationFinished()");
            }

            finally
            {
                currentDecorDisappearingAnimator = null;
            }
        }

        void currentDecorAppearingAnimator_OnAnimationFinished()
        {
            // Same as the fade-out handler, for the incoming decor.
            try
            {
                currentDecorAppearingAnimator.OnAnimationFinished -= new ControlAnimator.ControlAnimatorNotification(currentDecorAppearingAnimator_OnAnimationFinished);
            }
            catch (Exception)
            {
                Engine.Instance.DebugWriter.WriteLine("EXCEPTION: currentDecorDisappearingAnimator_OnAnimationFinished()");
            }

            finally
            {
                currentDecorAppearingAnimator = null;
            }
        }


        internal void Update(float elapsedTime)
        {
            // Only the animators tied to the current state advance: controlsAnimator forward in
            // Starting and backward in Exiting, the menu bar and decor fades in Menu.
            if (currentState == OptionMenuStates.Starting )
                controlsAnimator.Animate(elapsedTime);

            if (currentState == OptionMenuStates.Menu)
            {
                menu.UpdateBarPosition(elapsedTime);
                
                if (currentDecorAppearingAnimator != null)
                    currentDecorAppearingAnimator.Animate(elapsedTime);

                if (currentDecorDisappearingAnimator != null)
                    currentDecorDisappearingAnimator.Animate(elapsedTime);
            }

            if (currentState == OptionMenuStates.changingOption)
            {
                currentDecorAppearingAnimator.Animate(elapsedTime);
                currentDecorDisappearingAnimator.Animate(elapsedTime);
            }


            if (currentState == OptionMenuStates.Exiting)
            {
                controlsAnimator.Animate(elapsedTime);
            }
        }

        /// <summary>
        /// Resets the control after an exit so the next Update starts a new fade-in: transparent
        /// bars and decors, forward speed and state Starting.
        /// </summary>
        private void Initialize()
        {

            this.sbContrast.AlphaFactor = 0;
            this.sbFxVolume.AlphaFactor = 0;
            this.sbMusicVolume.AlphaFactor = 0;
            this.controlsAnimator.Speed = 1f;
            this.decorAudio.AlphaFactor = 0;
            this.decorMusic.AlphaFactor = 0;
            this.decorVideo.AlphaFactor = 0;

            // Steps the selection once from back, where the exit was chosen, then re-syncs bars
            // and decors; previousOption is back, so no fade-out starts.
            menu.SelectNextOption();
            showElements();

            this.currentState = OptionMenuStates.Starting;
        }


        private void CreateControlAnimations()
        {
            int WindowWidth = 1280;
            int WindowHeight = 720;
            createControlsAnimation(WindowWidth, WindowHeight);
            createDecorAnimation(WindowWidth, WindowHeight);
        }

        private void createDecorAnimation(int WindowWidth, int WindowHeight)
        {

            // Each decor gets its own animator with one alpha keyframe from 0 to 1 over times 0 to
            // 0.3, the value the animator is built with; showElements flips its Speed to fade in
            // or out.
            decorAudioAnimator = new ControlAnimator(0.3f);

            decorAudioAnimator.AddAlphaKeyFrame(this.decorAudio, 0, 0.3f, 0, 1f);

            decorVideoAnimator = new ControlAnimator(0.3f);
            decorVideoAnimator.AddAlphaKeyFrame(this.decorVideo, 0, 0.3f, 0, 1f);

            decorMusicAnimator = new ControlAnimator(0.3f);
            decorMusicAnimator.AddAlphaKeyFrame(this.decorMusic, 0, 0.3f, 0, 1f);
        }

        private void createControlsAnimation(int WindowWidth, int WindowHeight)
        {
            controlsAnimator = new ControlAnimator(1);
            // One animator and one finish handler serve both fade-in and fade-out; the handler
            // tells them apart by currentState.
            controlsAnimator.OnAnimationFinished +=new ControlAnimator.ControlAnimatorNotification(appearingAnimator_OnAnimationFinished);

            // All three bars share the same 0 to 1 timing, so they fade together.
            controlsAnimator.AddKeyFrame(new Controls.AlphaSlideBarKeyFrame(this.sbContrast, 0, 1, 0, 1f));
            controlsAnimator.AddKeyFrame(new Controls.AlphaSlideBarKeyFrame(this.sbFxVolume, 0, 1, 0, 1f));
            controlsAnimator.AddKeyFrame(new Controls.AlphaSlideBarKeyFrame(this.sbMusicVolume, 0, 1, 0, 1f));       
        }

        void appearingAnimator_OnAnimationFinished()
        {
            if (currentState == OptionMenuStates.Starting)
                currentState = OptionMenuStates.Menu;
            else if (currentState == OptionMenuStates.Exiting)
            {
                // onBack is raised before Initialize, so subscribers still see the control in
                // Exiting with its bars faded out.
                if (onBack != null)
                    onBack();
                Initialize();
            }
        }

        /// <summary>
        /// Draws nothing of its own; the visible parts are the child controls.
        /// </summary>
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }


    }
}
