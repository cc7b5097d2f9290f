/*
 * Builds a match-setup screen of four option pickers (goal limit, time limit, table, AI
 * difficulty) over a full-screen background. Up and down keys move a single highlight between the
 * pickers, left and right change the highlighted picker's value, and accept or cancel raises
 * OnButton with "OK" or "CANCEL". The caller then passes a MatchOptions object to SaveOptions,
 * which turns each picker's selected index into the matching enum value and fills any side with no
 * controllers with AI of the chosen difficulty. The opList array and selectedOptionIndex are the
 * state shared by setup, key handling and saving. The position of each string in a picker's value
 * array must stay aligned with the case numbers in SaveOptions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Alrotec.XEngine.Screen.Controls;
using static Alrotec.XEngine.Screen.Controls.Form;
using Alrotec.XtremeTableSoccer.GUI.Controls;


namespace Alrotec.XtremeTableSoccer.GUI
{
    public class ChooseMatchOptionsControl: ScreenControl
    {
        #region Variables de clase
        //Background
        private TexturedTile bg;
        //Title
        private TexturedTile title;    
        //Opciones de juego
        private MatchOption opGoals;
        private MatchOption opDuration;
        private MatchOption opTable;
        private MatchOption opDifficulty;
        
        //Esto es la ayuda que le enseña al jugador como usar los pads y teclados
        private OkCancelControl helpTile;

        //Estas serán las variables que controlan los valores que toma el control
        MatchOption[] opList;
        /// <summary>
        /// Index into opList of the highlighted picker. KeyPress wraps it, so it stays within
        /// 0..opList.Length-1 and only one picker has Selected set at a time.
        /// </summary>
        int selectedOptionIndex;        
        #endregion
        #region Constructores
        public ChooseMatchOptionsControl()
        {
            InitializeControls();
        }
        #endregion
        #region Inicializacion
        //Operación que crea los controles hijos
        private void InitializeControls()
        {
            
            // The layout uses a fixed 1280x720 coordinate space rather than the device size. Every
            // X, Y, Width and Height below is in that space.
            float scrWid =  1280;
            float scrHei = 720;

            #region Bg
            //Creamos el bg
            bg = new TexturedTile("Content\\GUI\\MatchOptions\\bg", "Content\\Shaders\\GUI\\TextureAlpha");
            bg.Height = scrHei;
            bg.Width = scrWid;
            this.AddChildControl(bg);
            #endregion

            #region titulo del form
            //Creamos el titulo
            title = new TexturedTile("Content\\GUI\\MatchOptions\\op_title", "Content\\Shaders\\GUI\\TextureAlpha");
            title.Height = 83;
            title.Width = 479;
            title.X = 760;
            title.Y = 100;
            this.AddChildControl(title);
            #endregion
            #region Control de opciones
            //Añadimos las 4 opciones de partido
            opList = new MatchOption[4];

            //Creamos la opción del numero de goles
            opGoals = new MatchOption("goals", new string[] { "1", "3", "5", "7", "9","infinite" });
            opGoals.Y = 200;
            opGoals.X = 550;
            // The default goal choice is index 2, the string "5", which SaveOptions maps to
            // goals5.
            opGoals.SelectedValueIndex = 2;
            this.AddChildControl(opGoals);
            // Slots 0..3 follow the vertical order (Y 200, 250, 300, 350), so DownKey moves the
            // highlight visually downward.
            opList[0] = opGoals;
            //Creamos la opción de la limitación de tiempo
            opDuration = new MatchOption("timelimit", new string[] { "5min", "10min", "15min", "30min","infinite" });
            opDuration.Y = 250;
            opDuration.X = 550;
            this.AddChildControl(opDuration);
            opList[1] = opDuration;

            //Creamos la opción para escoger la clase de mesa
            opTable = new MatchOption("table", new string[] { "american", "spanish", "french", "xtreme1", "xtreme2" });
            opTable.Y = 300;
            opTable.X = 550;
            this.AddChildControl(opTable);
            opList[2] = opTable;
           

            //Creamos la opción para escoger dificultad
            opDifficulty = new MatchOption("dificulty", new string[] { "normal", "rookie", "xtreme" });
            opDifficulty.Y = 350;
            opDifficulty.X = 550;
            this.AddChildControl(opDifficulty);
            opList[3] = opDifficulty;

            //Finalmente creamos el pintor de Ok/Cancel
            helpTile = new OkCancelControl();
            helpTile.X = 50;
            helpTile.Y = 0;
            helpTile.DockMode = DockingModes.Top | DockingModes.Left;
            // The help strip starts in the accept-allowed state and nothing here changes it
            // afterwards.
            helpTile.CurrentState = OkCancelControl.ControlStates.AceptAllowed;
            this.AddChildControl(helpTile);

            //marcamos que la opción de goles esta seleccionada
            opGoals.Selected = true;
            // This must match the picker flagged Selected just above, or the first Up or Down
            // press would clear the wrong highlight.
            selectedOptionIndex = 0;
            #endregion                        
        }
        #endregion
        #region Operaciones graficas and de actualización
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {

        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }
        #endregion
        #region Eventos
        /// <summary>
        /// Receives only "OK" or "CANCEL". Every call is preceded by a null check, so accept or
        /// cancel with no subscriber does nothing.
        /// </summary>
        public event FormNotificationDelegate OnButton;
        #endregion
        #region Acciones
        /// <summary>
        /// Aqui se añaden los keypress que dependiendo de las teclas presionadas
        /// ejecuta el desplazamiento hacia arriba y abajo
        /// </summary>
        /// <param name="key"></param>
        public void KeyPress(FormKeys key)
        {
            switch (key)
            {
                case FormKeys.AceptKey:
                    if (OnButton != null)
                        OnButton("OK");
                    break;
                case FormKeys.CancelKey:
                    if (OnButton != null)
                        OnButton("CANCEL");
                    break;
                //Esto lo hacemos exclusivamente para avanzar el contenido de la opción
                case FormKeys.RightKey:
                    // Left and right affect only the highlighted picker. Whether its values wrap
                    // at either end is decided by MatchOption.
                    opList[selectedOptionIndex].SelectNextValue();
                    break;
                //Esto lo hacemos exclusivamente para retroceder el contenido de la opción
                case FormKeys.LeftKey:
                    opList[selectedOptionIndex].SelectPrevValue();
                    break;
                //Esto es para ir a la siguiente opción
                case FormKeys.DownKey:
                    // Clearing the old highlight before moving the index keeps exactly one picker
                    // selected.
                    opList[selectedOptionIndex].Selected = false;
                    selectedOptionIndex++;
                    // From index 3 (difficulty), Down gives 4, which equals Length, so the index
                    // wraps to 0 (goals).
                    if (selectedOptionIndex == opList.Length)
                    {
                        selectedOptionIndex = 0;
                    }
                    opList[selectedOptionIndex].Selected = true;
                    break;
                //Esto es para ir a la opción anterior
                case FormKeys.UpKey:
                    opList[selectedOptionIndex].Selected = false;
                    selectedOptionIndex--;
                    // From index 0, Up gives -1, which wraps to Length-1 = 3.
                    if (selectedOptionIndex == -1)
                    {
                        selectedOptionIndex = opList.Length - 1;
                    }
                    opList[selectedOptionIndex].Selected = true;
                    break;
            }
        }
        public void Update(float elapsedTime)
        {
        }
        /// <summary>
        /// Cuando criba todas las opciones guarda las opciones del matchopt y se las pasa
        /// al objeto pasado como parametro
        /// </summary>
        /// <param name="matchOptions"></param>
        public void SaveOptions(Logic.MatchOptions matchOptions)
        {
            //Seteamos las opciones
            switch (opDuration.SelectedValueIndex)
            {
                // Indices 0..4 correspond to "5min", "10min", "15min", "30min" and "infinite". An
                // index outside this range leaves timeDuration as it was.
                case 0:
                    matchOptions.timeDuration = Logic.MatchOptions.TimeDurations.min5;
                    break;
                case 1:
                    matchOptions.timeDuration = Logic.MatchOptions.TimeDurations.min10;
                    break;
                case 2:
                    matchOptions.timeDuration = Logic.MatchOptions.TimeDurations.min15;
                    break;
                case 3:
                    matchOptions.timeDuration = Logic.MatchOptions.TimeDurations.min30;
                    break;
                case 4:
                    matchOptions.timeDuration = Logic.MatchOptions.TimeDurations.unlimited;
                    break;
            }

            switch (opGoals.SelectedValueIndex)
            {
                // Indices 0..5 follow the six goal strings "1" to "infinite". An unmatched index
                // leaves goalLimit unchanged.
                case 0:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.goals1;
                    break;
                case 1:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.goals3;
                    break;
                case 2:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.goals5;
                    break;
                case 3:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.goals7;
                    break;
                case 4:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.goals9;
                    break;
                case 5:
                    matchOptions.goalLimit = Logic.MatchOptions.GoalLimits.unlimited;
                    break;
            }

            switch (opTable.SelectedValueIndex)
            {
                // The table indices follow the order american, spanish, french, xtreme1, xtreme2
                // used in InitializeControls.
                case 0:
                    matchOptions.table = Logic.MatchOptions.Tables.american;
                    break;
                case 1:
                    matchOptions.table = Logic.MatchOptions.Tables.spanish;
                    break;
                case 2:
                    matchOptions.table = Logic.MatchOptions.Tables.french;
                    break;
                case 3:
                    matchOptions.table = Logic.MatchOptions.Tables.xtreme1;
                    break;
                case 4:
                    matchOptions.table = Logic.MatchOptions.Tables.xtreme2;
                    break;
            }

            // Starting at normalAi gives ia a value even if the difficulty index falls outside
            // 0..2.
            Logic.MatchOptions.Controllers ia = Logic.MatchOptions.Controllers.normalAi;
            switch (opDifficulty.SelectedValueIndex)
            {
                case 0:
                    ia = Logic.MatchOptions.Controllers.normalAi;
                    break;
                case 1:
                    ia = Logic.MatchOptions.Controllers.rookieAi;
                    break;
                case 2:
                    ia = Logic.MatchOptions.Controllers.xtremeAi;
                    break;
            }


            // Any controller slot not set to none, human or AI, counts toward its side.
            int numLocals = 0;
            int numVisitors = 0;

            if (matchOptions.localController1 != Logic.MatchOptions.Controllers.none) numLocals++;
            if (matchOptions.localController2 != Logic.MatchOptions.Controllers.none) numLocals++;
            if (matchOptions.visitorController1 != Logic.MatchOptions.Controllers.none) numVisitors++;
            if (matchOptions.visitorController2 != Logic.MatchOptions.Controllers.none) numVisitors++;

            // An empty local side gets AI in one slot when the visitors have exactly one
            // controller, and in both slots otherwise. For example, two visitor controllers and no
            // locals sets both local slots to ia.
            if (numLocals == 0)
            {
                if (numVisitors == 1)
                {
                    matchOptions.localController1 = ia;
                }
                else
                {
                    matchOptions.localController1 = ia;
                    matchOptions.localController2 = ia;
                }
            }


            // numLocals was counted before the local side was filled. If both sides started empty,
            // both visitor slots also get ia, giving a match of four AI controllers. One local and
            // no visitors gives visitor1 = ia only.
            if (numVisitors == 0)
            {
                if (numLocals == 1)
                {
                    matchOptions.visitorController1 = ia;
                }
                else
                {
                    matchOptions.visitorController1 = ia;
                    matchOptions.visitorController2 = ia;
                }
            }        
        }

        public void Reset()
        {
        }
       
        #endregion
        
    }
}
