/*
 * Scrolls a credits sequence up a 1280×720 screen: a top logo, 22 credit strips, one large image
 * per team and a closing logo, all moved at one shared speed on each update. Two ControlAnimators
 * run alongside. One fades the background in and out and notifies "EXIT" when its 97.1-second
 * timeline ends. The other cross-fades the six decoration tiles in turn. Enter or Escape also
 * notifies "EXIT", but only once the form has run for more than a second; Reset restarts that
 * timer.
 */
using Alrotec.XEngine.Screen;
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Logic.Mods;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class CreditsForm : Form
    {
        private TexturedTile bg;

        private ControlAnimator creditsAnimator;
        private ControlAnimator decorsAnimator;

        private TexturedTile[] parts;
        private TexturedTile[] decors;
        private TexturedTile[] teams;
        private TexturedTile logoX;
        private TexturedTile logoAlrotec;

        private int partWidth = 905;
        private int partHeight = 135;

        private int creditsParts = 23;
        private int partsMargin = 375;
        private int partsYDelay = 1400;
        private int partsYSeparation = 200;
        private int teamsYSeparation = 300;
        private int decorQty = 6;

        /// <summary>
        /// Scroll speed in pixels per second, shared by every moving tile. At 95, the last strip,
        /// which starts at Y 5800, reaches the top after about 61 seconds.
        /// </summary>
        private float partsYSpeed = 95.0f;
        private float decorsWidth = 404f;
        private float decorInterval = 17f - .2f;
        private float decorFadeDuration = 2.0f;
        private float decorOffset = 1f;

        private float creditsLenght;
        private float formElapsedTime;

        public CreditsForm()
        {
            bg = new TexturedTile("Content\\GUI\\credits\\bg", "Content\\Shaders\\GUI\\AlphaFactor");
            bg.Width = 1280;
            bg.Height = 720;
            bg.AlphaFactor = 0;
            AddChildControl(bg);

            // 23 * (200 + 135) + 1400 = 9105 pixels.
            creditsLenght = creditsParts * (partsYSeparation + partHeight) + partsYDelay;

            parts = new TexturedTile[creditsParts];
            // The loop starts at 1, so parts[0] stays null and the first strip loaded is credits02
            // at Y 1600. The null check in OnUpdate covers that empty slot.
            for (int i = 1; i < creditsParts; i++)
            {
                parts[i] = new TexturedTile("Content\\GUI\\Credits\\credits" + (i + 1).ToString("d2"), "Content\\Shaders\\GUI\\CreditsTextureAlpha");
                parts[i].Width = partWidth;
                parts[i].Height = partHeight;
                parts[i].X = partsMargin;
                parts[i].Y = partsYDelay + (i * partsYSeparation);
                AddChildControl(parts[i]);
            }

            decors = new TexturedTile[decorQty];
            for (int i = 0; i < decorQty; i++)
            {
                decors[i] = new TexturedTile("Content\\GUI\\Credits\\decor" + (i + 1).ToString("d2"), "Content\\Shaders\\GUI\\AlphaFactor");
                decors[i].Height = 720;
                decors[i].Width = decorsWidth;
                decors[i].Y = 0;
                decors[i].X = 0;
                decors[i].AlphaFactor = 0;
                AddChildControl(decors[i]);
            }

            logoX = new TexturedTile("Content\\GUI\\credits\\logoX", "Content\\Shaders\\GUI\\TextureAlpha");
            logoX.Width = 656;
            logoX.Height = 316;
            // Places the logo above the first strip: 1400 - 316 - 200 = 884.
            logoX.Y = partsYDelay - logoX.Height - partsYSeparation;
            logoX.X = partsMargin + 50;
            AddChildControl(logoX);

            teams = new TexturedTile[Mod.HowManyTeams];

            for (int i = 0; i < Mod.HowManyTeams; i++)
            {
                teams[i] = new TexturedTile(Mod.AssetFolder(i) + "\\large", "Content\\Shaders\\GUI\\TextureAlpha");
                teams[i].Width = 358;
                teams[i].Height = 344;
                teams[i].X = partsMargin + 250;
                // Team images start level with the last strip (Y 5800) and sit 300 pixels apart,
                // so they scroll in after the credits.
                teams[i].Y = parts[creditsParts - 1].Y + i * teamsYSeparation;
                AddChildControl(teams[i]);
            }
            logoAlrotec = new TexturedTile("Content\\GUI\\credits\\logoN21", "Content\\Shaders\\GUI\\TextureAlpha");
            logoAlrotec.Width = 656;
            logoAlrotec.Height = 316;
            // This needs at least one team, because it reads the last team's Y. The logo sits 600
            // pixels below that image.
            logoAlrotec.Y = teams[Mod.HowManyTeams - 1].Y + partsYSeparation * 3;
            logoAlrotec.X = partsMargin + 130;
            AddChildControl(logoAlrotec);

            createAnimation();
            createDecorAnimator();
        }

        private void createAnimation()
        {
                // The 97.1-second length sets how long the credits run before the finish event
                // sends "EXIT". The background fades in over the first second and fades out
                // between 96 and 97 seconds.
                creditsAnimator = new ControlAnimator(97.1f);
                creditsAnimator.AddAlphaKeyFrame(bg, 0, 1, 0, 1);
                creditsAnimator.AddAlphaKeyFrame(bg, 96, 97, 1, 0);
                creditsAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(creditsAnimator_OnAnimationFinished);
        }

        private void createDecorAnimator()
        {
            decorsAnimator = new ControlAnimator(decorInterval * decorQty + 2);

            for (int i = 0; i < decorQty; i++)
            {
                // With an interval of 16.8 and a fade of 2, each step is 12.8 s. Decor 0 fades in
                // at 1–3 s and out at 13.8–15.8 s, exactly when decor 1 fades in, which gives a
                // cross-fade. The last fade-out ends at 79.8 s, inside the 102.8 s timeline.
                float durationAdjust = decorInterval - 2 * decorFadeDuration;
                decorsAnimator.AddAlphaKeyFrame(decors[i], decorOffset + durationAdjust * i, decorOffset + durationAdjust * i + decorFadeDuration, 0, 1);
                decorsAnimator.AddAlphaKeyFrame(decors[i], decorOffset + durationAdjust * (i + 1), decorOffset + durationAdjust * (i + 1) + decorFadeDuration, 1, 0);
            }
            decorsAnimator.OnAnimationFinished += new ControlAnimator.ControlAnimatorNotification(decorsAnimator_OnAnimationFinished);
        }

        private void decorsAnimator_OnAnimationFinished()
        {
            decorsAnimator.Speed = 1;
        }

        private void creditsAnimator_OnAnimationFinished()
        {
            Notify("EXIT"); 
        }

        public override void OnKeyPress(FormKeys key)
        {
            base.OnKeyPress(key);
            // Keys pressed during the first second after Reset are ignored; formElapsedTime grows
            // in OnUpdate.
            if (formElapsedTime > 1)
                switch (key)
                {
                    case FormKeys.Escape:
                    case FormKeys.Enter:
                        Notify("EXIT");
                        break;
                }
        }

        public void Reset()
        {
            // Only the key timer is zeroed here; tile positions and the animators keep their
            // current state.
            formElapsedTime = 0;
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            formElapsedTime += elapsedTime;

            for (int i = 1; i < creditsParts; i++)
            {
                if (parts[i] != null)
                    parts[i].Y -= partsYSpeed * elapsedTime;
            }
            for (int i = 0; i < Mod.HowManyTeams; i++)
                teams[i].Y -= partsYSpeed * elapsedTime;

            logoX.Y -= partsYSpeed * elapsedTime;
            logoAlrotec.Y -= partsYSpeed * elapsedTime;

            creditsAnimator.Animate(elapsedTime);
            decorsAnimator.Animate(elapsedTime);
        }
    }
}
