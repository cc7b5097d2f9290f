/*
 * A menu row control that shows an option caption, its current value and left and right arrows,
 * built from texture tiles whose names come from the option and value strings. Visibility is
 * worked out again on every render from the Selected flag and the value index, so callers just
 * change those and the next frame shows it. SelectPrevValue and SelectNextValue cycle through the
 * values with wrap-around.
 */
using Alrotec.XEngine.Screen.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
   public class MatchOption  : ScreenControl
    {
        private TexturedTile option;
        private TexturedTile optionSelected;
        
        private TexturedTile leftCursor;
        private TexturedTile rightCursor;

        private TexturedTile[] valuesTiles;
        private TexturedTile[] valuesTilesSelected;

        /// <summary>
        /// Cached length of the values array; used for tile counts and for wrapping the index.
        /// </summary>
        private int numValues;

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public int SelectedValueIndex
        {
            get { return selectedValueIndex; }
            set { selectedValueIndex = value; }
        }

  
        /// <summary>
        /// SelectedValueIndex must stay within 0 to numValues - 1, because its setter does not
        /// check the range and this getter indexes the array directly.
        /// </summary>
        public string SelectedValue
        {
            get { return values[selectedValueIndex]; }
        }

        /// <summary>
        /// Layout in pixels: all tiles share Y 0 and height 66, forming one row, with the caption
        /// at X 0 (captionX is never assigned), the left arrow at 340, the value at 350 and the
        /// right arrow at 600.
        /// </summary>
        int captionWidth = 297;
        int captionHeight = 66;
        int captionX;

        int valueHeight = 66;
        int valueWidth = 297;
        int valueX = 350;
        

        int cursorHeight = 66;
        int cursorWidth = 35;
        int leftCursorX = 340;
        int rightCursorX = 600; 
        
        string[] values;
        bool selected;
        int selectedValueIndex;


        /// <summary>
        /// Texture names follow op_{option}_normal and op_{option}_selected for the caption, and
        /// op_{option}_{value}_normal and _selected for each value. An option "time" with value "5"
        /// uses op_time_5_normal.
        /// </summary>
        public MatchOption(string optionName, string[] values)
            : base()
        {
            //Inicializamos los datos
            numValues = values.Length;
            this.values = values;
            
           //Controles
            leftCursor = new TexturedTile("Content\\GUI\\MatchOptions\\op_selector_left",
                                                  "Content\\Shaders\\GUI\\TextureAlpha");
            leftCursor.Y = 0;
            leftCursor.Width = cursorWidth;
            leftCursor.Height = cursorHeight;
            leftCursor.X = leftCursorX;
            AddChildControl(leftCursor);

            rightCursor = new TexturedTile("Content\\GUI\\MatchOptions\\op_selector_right",
                                                 "Content\\Shaders\\GUI\\TextureAlpha");
            rightCursor.Y = 0;
            rightCursor.Width = cursorWidth;
            rightCursor.Height = cursorHeight;
            rightCursor.X = rightCursorX;
            AddChildControl(rightCursor);

            option = new TexturedTile(string.Format("Content\\GUI\\MatchOptions\\op_{0}_normal",optionName),
                                                  "Content\\Shaders\\GUI\\TextureAlpha");
            option.X = captionX;
            option.Y = 0;
            option.Width = captionWidth;
            option.Height = captionHeight;
            AddChildControl(option);

            optionSelected = new TexturedTile(string.Format("Content\\GUI\\MatchOptions\\op_{0}_selected", optionName),
                                                  "Content\\Shaders\\GUI\\TextureAlpha");
            optionSelected.X = captionX;
            optionSelected.Y = 0;
            optionSelected.Width = captionWidth;
            optionSelected.Height = captionHeight;
            AddChildControl(optionSelected);


            // Two tiles per value, both at the same spot; OnRender shows at most one of them.
            valuesTiles = new TexturedTile[numValues];
            valuesTilesSelected = new TexturedTile[numValues];
            for (int i = 0; i < numValues; i++)
            {
                valuesTiles[i] = new TexturedTile(string.Format("Content\\GUI\\MatchOptions\\op_{0}_{1}_normal", optionName, values[i]),
                                                  "Content\\Shaders\\GUI\\TextureAlpha");
                valuesTiles[i].X = valueX;
                valuesTiles[i].Y = 0;
                valuesTiles[i].Width = valueWidth;
                valuesTiles[i].Height = valueHeight;
                AddChildControl(valuesTiles[i]);


                valuesTilesSelected[i] = new TexturedTile(string.Format("Content\\GUI\\MatchOptions\\op_{0}_{1}_selected", optionName, values[i]),
                            "Content\\Shaders\\GUI\\TextureAlpha");
                valuesTilesSelected[i].X = valueX;
                valuesTilesSelected[i].Y = 0;
                valuesTilesSelected[i].Width = valueWidth;
                valuesTilesSelected[i].Height = valueHeight;
                AddChildControl(valuesTilesSelected[i]);

            }
            
        }

        /// <summary>
        /// Only the tile for selectedValueIndex can be visible, with the highlighted variant when
        /// selected; the caption switches the same way, and the arrows appear only while selected.
        /// </summary>
        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < numValues; i++)
            {
                if (i == selectedValueIndex)
                {
                    valuesTiles[i].Visible = !selected;
                    valuesTilesSelected[i].Visible = selected;
                }
                else
                {
                    valuesTiles[i].Visible = false;
                    valuesTilesSelected[i].Visible = false;

                }
            }
            option.Visible = !selected;
            optionSelected.Visible = selected;

            leftCursor.Visible = selected;
            rightCursor.Visible = selected;

        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {
        }


        /// <summary>
        /// Wraps from the first value to the last: with 3 values, index 0 becomes -1 and then 2.
        /// </summary>
        public void SelectPrevValue()
        {
            selectedValueIndex--;
            if (selectedValueIndex == -1)
            {
                selectedValueIndex = numValues - 1;
            }
        }

        /// <summary>
        /// Wraps from the last value to the first: with 3 values, index 2 becomes 3 and then 0.
        /// </summary>
        public void SelectNextValue()
        {
            selectedValueIndex++;
            if (selectedValueIndex == numValues)
            {
                selectedValueIndex = 0;
            }
        }
        
    }
}
