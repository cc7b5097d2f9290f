using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Screen;


namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    /// <summary>
    /// Vertical list of MenuOption controls with exactly one selected. A bar slides behind the
    /// selected option.
    /// </summary>
    public class Menu: ScreenControl
    {
        #region Private fields
        private List<MenuOption> options;
        private int selectedOptionIndex;
        private int barHeight;
        private int barWidth;
        private string barTextureAsset;
        private string barShaderAsset;
        private int optionSeparation;
        private string optionShaderAsset;

        private int optionWidth;
        private int optionHeight;

        private TexturedTile menuBar;

        private float firstOptionDepth;
        #endregion

        #region Constructores
        public Menu()
        {
            options = new List<MenuOption>();
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Esta propiedad ordena la distancia entrecada opción del menú
        /// </summary>
        public int OptionSeparation
        {
            get{return optionSeparation;}
            set{optionSeparation = value;}
        }
        /// <summary>
        /// Propiedad que contiene el nombre del shader aplicado a las opciones
        /// </summary>
        public string OptionShaderAsset
        {
            get{return optionShaderAsset;}
            set{optionShaderAsset = value;}
        }
        /// <summary>
        /// Propiedad que contiene el nombre de la textura aplicada a la barra que se coloca detras de la opcion seleccionada
        /// </summary>
        public string BarTextureAsset
        {
            get{return barTextureAsset;}
            set{barTextureAsset = value;}
        }
        /// <summary>
        /// Propiedad que contiene el nombre del shader aplicado a la barra que se coloca detras de la opcion
        /// </summary>
        public string BarShaderAsset
        {
            get{return barShaderAsset;}
            set{barShaderAsset = value;}
        }
        /// <summary>
        /// Propiedad que contiene el ancho de las opciones del menú
        /// </summary>
        public int OptionWidth
        {
            get { return optionWidth; }
            set { optionWidth = value; }
        }
        /// <summary>
        /// Propiedad que contiene el alto de las opciones del menú
        /// </summary>
        public int OptionHeight
        {
            get { return optionHeight; }
            set { optionHeight = value; }
        }
        /// <summary>
        /// Propiedad que contiene el alto de la barra detras de la opcion seleccionada
        /// </summary>
        public int BarHeight 
        {
            get { return barHeight; }
            set { barHeight = value; }
        }
        /// <summary>
        /// Propiedad que contiene el ancho de la barra de detras de la opcion seleccionada
        /// </summary>
        public int BarWidth
        {
            get { return barWidth; }
            set { barWidth = value; }
        }
        /// <summary>
        /// Permite añadir una nueva opción al menu
        /// </summary>
        /// <param name="optionName">El nombre del control</param>
        /// <param name="normalTexture">El nombre de la textura</param>
        /// <param name="selectedTexture">El nombre de la textura seleccionada</param>
        /// <returns>El control agregado</returns>
        public MenuOption AddMenuOption(string optionName, string normalTexture, string selectedTexture)
        {
            MenuOption newOption = new MenuOption(optionName, normalTexture, selectedTexture, optionShaderAsset);
            options.Add(newOption);
            // The bar is created with the first option. Set the bar assets and sizes and
            // OptionShaderAsset before the first AddMenuOption. Separation, width and height are
            // read when each option is added, so changing them later does not move options already
            // added.
            if (options.Count == 1)
            {
                addMenuBar();
                // selectedOptionIndex is still 0 here, so the first option added starts selected.
                options[selectedOptionIndex].Selected = true;
            }
            // Options stack downward. With a separation of 60, the third option gets Y = 120.
            newOption.Y = (options.Count-1) * optionSeparation;            
            newOption.X = 0;
            newOption.Width = optionWidth;
            newOption.Height = optionHeight;
            newOption.DockMode = DockingModes.Center;
            this.AddChildControl(newOption);

            return newOption;
        }
        /// <summary>
        /// Retorna la opcion seleccionada
        /// </summary>
        public MenuOption SelectedOption
        {
            get
            {
                // Throws if no option has been added, because the List indexer rejects index 0 on
                // an empty list.
                return options[selectedOptionIndex];
            }
        }
        /// <summary>
        /// Cambia la opcion seleccionada y marca la opcion como NO seleccionada
        /// </summary>
        public void SelectNextOption()
        {
            // Needs at least one option. The index wraps at both ends.
            options[selectedOptionIndex].Selected = false;
            selectedOptionIndex++;
            if (selectedOptionIndex >= options.Count)
            {
                selectedOptionIndex = 0;
            }
            options[selectedOptionIndex].Selected = true;
        }
        /// <summary>
        /// Cambia la opcion seleccionada y marca la opcion como NO seleccionada
        /// </summary>
        public void SelectPreviousOption()
        {
            options[selectedOptionIndex].Selected = false;
            selectedOptionIndex--;
            if (selectedOptionIndex <0)
            {
                selectedOptionIndex = options.Count-1;
            }
            options[selectedOptionIndex].Selected = true;

        }
        #endregion

        #region Operaciones graficas and de actualización
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }
        //Método que añade intermamente las barras del menú
        private void addMenuBar()
        {
            menuBar = new TexturedTile(barTextureAsset, barShaderAsset);
            menuBar.Width = barWidth;
            menuBar.Height = barHeight;
            menuBar.LayerDepth = firstOptionDepth + 0.0001f;
            this.AddChildControl(menuBar);
        }
        /// <summary>
        /// Fraction of the remaining distance the bar covers per second.
        /// </summary>
        private float barVelocity=15; 
        /// <summary>
        /// Actualiza la barra de menú y se ajusta a la nueva posición seleccionada
        /// </summary>
        /// <param name="elapsedTime">Elapsed time since last call</param>
        public void UpdateBarPosition(float elapsedTime)
        {
            // Needs at least one option, since menuBar is created with the first. At 1/60 s per
            // frame the bar covers 15/60 = 0.25 of the remaining gap. Frames longer than 1/15 s
            // overshoot the target.
            int DesiredBarPosition = selectedOptionIndex * optionSeparation;
            float delta = DesiredBarPosition - menuBar.Y;
            menuBar.Y += delta * (elapsedTime * barVelocity);
        }

        #endregion

    }
}
