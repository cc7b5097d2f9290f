/*
 * Lays out one TeamControl per team from Mod in a grid three columns wide and tracks two
 * selections, one for the local side and one for the visitors, as indexes into that grid. The
 * Local and Visitor move methods pass their own index and the opponent's to shared move helpers.
 * Each helper steps one cell, wraps within the row or the grid, and steps again when it lands on
 * the opponent's cell, so a move never ends on the opponent's cell. OnRender writes the current
 * selections into the TeamControl statuses.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XtremeTableSoccer.Logic.Mods;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class TeamSelector : ScreenControl
    {
        private const int TEAM_CONTROL_WIDTH = 152;
        private const int TEAM_CONTROL_HEIGHT = 115;

        private TeamControl[] teamControls;


        private int localSelected;
        /// <summary>
        /// Local starts on team 0 and the visitors on team 2, the last cell of the first row, so
        /// the two start apart.
        /// </summary>
        private int visitorSelected = 2;

        public TeamSelector()
            : base()
        {

            teamControls = new TeamControl[Mod.HowManyTeams];

            for (int i = 0; i < Mod.HowManyTeams; i++)
            {
                teamControls[i] = new TeamControl(Mod.IndexToTeam(i));
                this.AddChildControl(teamControls[i]);

                // Example: team 4 falls in row 1, column 1 and is placed at X 152, Y 115.
                int row = i / 3;
                int column = i % 3;

                teamControls[i].X = column * TEAM_CONTROL_WIDTH;
                teamControls[i].Y = row * TEAM_CONTROL_HEIGHT;

                // Reassigned on every pass, so the final height comes from the last row: with 7
                // teams the last row is 2 and Height is 429. The 143 per row differs from the 115
                // used for placement.
                this.Height = (row + 1) * 143;
            }





        }

        public int VisitorSelectedIndex
        {
            get { return visitorSelected; }
            set { visitorSelected = value; }
        }

        public int LocalSelectedIndex
        {
            get { return localSelected; }
            set { localSelected = value; }
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            // Every team is cleared first so that only the two current selections are marked; the
            // visitor mark is written last and wins if both indexes are equal.
            for (int i = 0; i < Mod.HowManyTeams; i++)
            {
                teamControls[i].CurrentStatus = TeamControl.TeamStatus.NotSelected;
            }

            teamControls[localSelected].CurrentStatus = TeamControl.TeamStatus.SelectedByLocal;
            teamControls[visitorSelected].CurrentStatus = TeamControl.TeamStatus.SelectedByVisitors;
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {

        }

        /// <summary>
        /// Steps one cell left and wraps to the end of the same row. Example: from 3 the step gives
        /// 2, which lies in row 0, so it becomes 5; from 0 the step gives -1, which maps to 2. If
        /// the result is the opponent's cell the method steps again from there, so local at 1 with
        /// the visitors at 0 ends on 2.
        /// </summary>
        public int moveLeft(int myTeamSelection, int otherTeamSelection)
        {
            int myNewSelection = myTeamSelection;
            int actualRow = myTeamSelection / 3;
            int newSelection = myTeamSelection - 1;

            if (newSelection < 0)
                newSelection = 2;

            int rowAfterMove = newSelection / 3;
            if (rowAfterMove != actualRow)
                newSelection = (actualRow * 3) + 2;

            myNewSelection = newSelection;
            if (newSelection == otherTeamSelection)
                myNewSelection = moveLeft(myNewSelection, otherTeamSelection);

            return myNewSelection;
        }

        /// <summary>
        /// Mirror of moveLeft: from the last cell of a row, such as 2, the step to 3 leaves row 0,
        /// so it wraps to 0.
        /// </summary>
        private int moveRight(int myTeamSelection, int otherTeamSelection)
        {
            int myNewSelection = myTeamSelection;
            int actualRow = myTeamSelection / 3;
            int newSelection = myTeamSelection + 1;

            int rowAfterMove = newSelection / 3;
            if (rowAfterMove != actualRow)
                newSelection = (actualRow * 3);

            myNewSelection = newSelection;
            if (newSelection == otherTeamSelection)
                myNewSelection = moveRight(myNewSelection, otherTeamSelection);

            return myNewSelection;
        }

        /// <summary>
        /// Moves one row down and wraps to the top by subtracting the team count; with 9 teams, 7
        /// becomes 10 and then 1.
        /// </summary>
        public int moveDown(int myTeamSelection, int otherTeamSelection)
        {
            int myNewSelection = myTeamSelection;
            int newSelection = myTeamSelection + 3;

            if (newSelection >= Mod.HowManyTeams)
                newSelection -= Mod.HowManyTeams;

            myNewSelection = newSelection;
            if (newSelection == otherTeamSelection)
                myNewSelection = moveDown(myNewSelection, otherTeamSelection);

            return myNewSelection;
        }

        /// <summary>
        /// Moves one row up and wraps to the bottom by adding the team count; with 9 teams, 1
        /// becomes -2 and then 7.
        /// </summary>
        public int moveUp(int myTeamSelection, int otherTeamSelection)
        {
            int myNewSelection = myTeamSelection;
            int newSelection = myTeamSelection - 3;

            if (newSelection < 0)
                newSelection = Mod.HowManyTeams + newSelection;

            myNewSelection = newSelection;
            if (newSelection == otherTeamSelection)
                myNewSelection = moveUp(myNewSelection, otherTeamSelection);

            return myNewSelection;
        }

        #region external inputs


        public void LocalMoveRight()
        {
            localSelected = this.moveRight(localSelected, visitorSelected);    
        }

        public void VisitorMoveRight()
        {
            visitorSelected = this.moveRight(visitorSelected, localSelected);    
        }

        public void LocalMoveLeft()
        {
            localSelected = this.moveLeft(localSelected, visitorSelected);
        }

        public void VisitorMoveLeft()
        {
            visitorSelected = this.moveLeft(visitorSelected, localSelected);
        }
        
        public void LocalMoveDown() 
        {
            localSelected = this.moveDown(localSelected, visitorSelected);
        }
        
        public void VisitorMoveDown() 
        {
            visitorSelected = this.moveDown(visitorSelected, localSelected);
        }

        public void LocalMoveUp() 
        {
            localSelected = this.moveUp(localSelected, visitorSelected);
        }

        public void VisitorMoveUp() 
        {
            visitorSelected = this.moveUp(visitorSelected, localSelected);
        }
        #endregion



    }





}
