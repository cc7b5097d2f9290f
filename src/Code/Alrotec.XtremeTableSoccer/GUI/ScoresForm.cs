using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Alrotec.XEngine.Screen.Controls;

namespace Alrotec.XtremeTableSoccer.GUI
{
    /// <summary>
    /// A form that shows the scores of the match and the elapsed time
    /// </summary>
    public class ScoresForm : Form
    {
        #region Attributes

        /// <summary>
        /// The font for the local and visitor score
        /// </summary>
        private SpriteFont scoresFont;

        /// <summary>
        /// The font for the elapsed time
        /// </summary>
        private SpriteFont timeFont;

        /// <summary>
        /// The point in the screen where the local score will be painted
        /// </summary>
        int localScoreX = 540;

        /// <summary>
        /// The point in the screen where the visitor score will be painted
        /// </summary>
        int visitorScoreX = 740;

        /// <summary>
        /// The local score
        /// </summary>
        int localScore;
        /// <summary>
        /// The local score
        /// </summary>
        public int LocalScore
        {
            get { return localScore; }
            set { localScore = value; }
        }

        /// <summary>
        /// The visitor score
        /// </summary>
        int visitorScore;
        /// <summary>
        /// The visitor score
        /// </summary>
        public int VisitorScore
        {
            get { return visitorScore; }
            set { visitorScore = value; }
        }

        /// <summary>
        /// The elapsed time so far
        /// </summary>
        float elapsedGameTime;
        /// <summary>
        /// The elapsed time so far
        /// </summary>
        public float ElapsedGameTime
        {
            // Seconds. OnRender shows the value as mm:ss.
            get { return elapsedGameTime; }
            set { elapsedGameTime = value; }
        }

        /// <summary>
        /// The background of the HUD (includes everything except for the teams logos)
        /// </summary>
        TexturedTile bg;

        /// <summary>
        /// The background of the local team
        /// </summary>
        TexturedTile localBg;

        /// <summary>
        /// The background of the visitor team
        /// </summary>
        TexturedTile visitorBg;

        /// <summary>
        /// The logo of the local team
        /// </summary>
        TexturedTile localLogo;

        /// <summary>
        /// The logo of the visitor team
        /// </summary>
        TexturedTile visitorLogo;

        #endregion


        /// <summary>
        /// Constructor of the form
        /// </summary>
        public ScoresForm(string localTeamName, string visitorTeamName)
        {
            // Create the bg
            bg = new TexturedTile("Content\\GUI\\Ingame\\Hud\\hud", "Content\\Shaders\\GUI\\TextureAlpha");
            bg.Width = 779;
            bg.Height = 160;
            bg.Y = 0;
            // 640 is the horizontal centre of a 1280-wide screen. 779 / 2 is 389 in integer math,
            // so X is 251.
            bg.X = 640 - bg.Width / 2;
            this.AddChildControl(bg);

            // Create the local team bg
            localBg = new TexturedTile(localTeamName + "\\bg", "Content\\Shaders\\GUI\\TextureAlpha");
            // The team name above is used as a content folder, so assets load from the name plus
            // \bg and \small.
            localBg.Width = 131;
            localBg.Height = 126;
            localBg.Y = 14;
            // X = 640 - 65 - 100 = 475, which puts the tile's centre at about 540, matching
            // localScoreX. The visitor tile mirrors it at 675, centred near 740.
            localBg.X = 640 - localBg.Width / 2 - 100;
            
            this.AddChildControl(localBg);

            // Create the visitor team bg
            visitorBg = new TexturedTile(visitorTeamName + "\\bg", "Content\\Shaders\\GUI\\TextureAlpha");
            visitorBg.Width = 131;
            visitorBg.Height = 126;
            visitorBg.Y = 14;
            visitorBg.X = 640 - visitorBg.Width / 2 + 100;
            
            this.AddChildControl(visitorBg);

            // Create the local team logo
            localLogo = new TexturedTile(localTeamName + "\\small", "Content\\Shaders\\GUI\\TextureAlpha");
            localLogo.Width = 152;
            localLogo.Height = 143;
            // Logos sit 265 pixels either side of centre: X = 640 - 76 - 265 = 299 here, and 829
            // for the visitor.
            localLogo.X = 640 - localLogo.Width / 2 - 265;
            localLogo.Y = 20;
            this.AddChildControl(localLogo);

            // Create the visitor team logo
            visitorLogo = new TexturedTile(visitorTeamName + "\\small", "Content\\Shaders\\GUI\\TextureAlpha");
            visitorLogo.Width = 152;
            visitorLogo.Height = 143;
            visitorLogo.X = 640 - visitorLogo.Width / 2 + 265;
            visitorLogo.Y = 20;
            this.AddChildControl(visitorLogo);
        }

        /// <summary>
        /// Loads the font to paint the scores and the elapsed time
        /// </summary>
        /// <param name="myDevice"></param>
        /// <param name="myLoader"></param>
        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
            base.OnLoadGraphicContent(myDevice, myLoader);

            // Load the font to paint the time and scores
            scoresFont = myLoader.Load<SpriteFont>("Content\\Ingame\\LCDbig");
            timeFont = myLoader.Load<SpriteFont>("Content\\Ingame\\LCDtime");
        }

        /// <summary>
        /// Draws the scores and the elapsed time
        /// </summary>
        /// <param name="device">The graphics device where is going to paint</param>
        /// <param name="spriteBatch">The sprite batch where to paint</param>
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            base.OnRender(device, spriteBatch);

            // Draw the scores
            string strLocalScore = localScore.ToString("d2");
            string strVisitorScore = visitorScore.ToString("d2");

            // d2 pads to at least two digits (7 becomes "07", 123 stays "123"). Measuring the
            // result keeps any width centred on its X.
            Vector2 localScoreSize = scoresFont.MeasureString(strLocalScore);
            Vector2 visitorScoreSize = scoresFont.MeasureString(strVisitorScore);

            // The black copy is drawn first, 5 pixels right and down, then the white copy on top
            // at Y 28. Swapping the order would hide the white text under its shadow.
            spriteBatch.DrawString(scoresFont, strLocalScore, new Vector2((localScoreX - localScoreSize.X / 2 + 5), 33), Color.Black);
            spriteBatch.DrawString(scoresFont, strVisitorScore, new Vector2((visitorScoreX - visitorScoreSize.X / 2 + 5), 33), Color.Black);

            spriteBatch.DrawString(scoresFont, strLocalScore, new Vector2(localScoreX - localScoreSize.X / 2, 28), Color.White);
            spriteBatch.DrawString(scoresFont, strVisitorScore, new Vector2(visitorScoreX - visitorScoreSize.X / 2, 28), Color.White);

            // Draw the time
            int minutes = (int)(elapsedGameTime / 60);
            // Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as "02:05". The fraction
            // is dropped, and minutes past 99 print three digits.
            int seconds = (int)(elapsedGameTime - minutes * 60);

            string strTime = string.Format("{0:d2}:{1:d2}", minutes, seconds);

            Vector2 timeSize = timeFont.MeasureString(strTime);

            // Centred on X 640. Unlike the scores, the time has no white copy.
            spriteBatch.DrawString(timeFont, strTime, new Vector2(640 - timeSize.X / 2, 98), Color.Black);



        }
    };
}
