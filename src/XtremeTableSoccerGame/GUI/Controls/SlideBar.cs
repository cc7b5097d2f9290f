/*
 * Draws a horizontal value slider: a background tile plus a normal and a selected cursor tile that
 * always share one position. Value is clamped to the MinValue to MaxValue range and mapped
 * linearly onto the bar's width. Each setter here that affects layout calls placeCursor to
 * reposition both cursors and resize the background. OnRender picks the visible cursor from
 * Selected, and AlphaFactor fades all three tiles together.
 */
using Alrotec.XEngine.Screen.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Alrotec.XEngine;
using Alrotec.XEngine.Screen;

namespace Alrotec.XtremeTableSoccer.GUI.Controls
{
    public class SlideBar : ScreenControl
    {
        string bgAsset;
        string bgShader;
        TexturedTile bg;

        string cursorAsset;
        string cursorShader;
        string cursorSelectedAsset;
        TexturedTile cursor;
        TexturedTile cursorSelected;

        float minValue;
        float maxValue;
        float currentValue;
        bool selected;

        /// <summary>
        /// The asset and shader setters only store strings. The tiles are built from them in the
        /// constructor, so later changes do not reach the tiles.
        /// </summary>
        public string BackgroundAsset
        {
            get { return bgAsset; }
            set { bgAsset = value; }
        }

        public string BackgroundShader
        {
            get { return bgShader; }
            set { bgShader = value; }
        }

        public string CursorAsset
        {
            get { return cursorAsset; }
            set { cursorAsset = value; }
        }

        public string CursorShader
        {
            get { return cursorShader; }
            set { cursorShader = value; }
        }

        public string CursorSelectedAsset
        {
            get { return cursorSelectedAsset; }
            set { cursorSelectedAsset = value; }
        }

        /// <summary>
        /// The getter reads only the background and relies on the setter keeping all three tiles
        /// equal.
        /// </summary>
        public float AlphaFactor
        {
            get { return bg.AlphaFactor; }
            set
            {
                bg.AlphaFactor=value;
                cursor.AlphaFactor = value;
                cursorSelected.AlphaFactor = value;
            }
        }

        public int CursorWidth
        {
            get { return (int)cursor.Width; }
            set
            {
                cursor.Width = value;
                cursorSelected.Width = value;
                placeCursor();
            }
        }

        public int CursorHeight
        {
            get { return (int)cursor.Height; }
            set
            {
                cursor.Height = value;
                cursorSelected.Height = value;
                placeCursor();
            }
        }

        public float MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                placeCursor();
            }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                placeCursor();
            }
        }

        /// <summary>
        /// Clamping happens only on assignment, so changing MinValue or MaxValue later repositions
        /// without re-clamping. Min is tested before max, so with min above max the result is max.
        /// </summary>
        public float Value
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                if (currentValue < minValue) currentValue = minValue;
                if (currentValue > maxValue) currentValue = maxValue;
                placeCursor();
            }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                placeCursor();
            }
        }

        public SlideBar(string bgTexture, string bgShader, string cursorTexture, string cursorSelectedTexture, string cursorShader)
        {
            this.bgShader = bgShader;

            bgAsset = bgTexture;
            cursorAsset = cursorTexture;
            cursorSelectedAsset = cursorSelectedTexture;
            this.cursorShader = cursorShader;
            bg = new TexturedTile(this.BackgroundAsset, this.BackgroundShader);
            // Shifted 40 left here and widened by 80 in placeCursor, so the background overhangs
            // the bar by 40 on each side.
            bg.X = -40;
            this.AddChildControl(bg);

            cursor = new TexturedTile(this.cursorAsset, this.cursorShader);
            this.AddChildControl(cursor);
            cursorSelected = new TexturedTile(this.cursorSelectedAsset, this.cursorShader);
            this.AddChildControl(cursorSelected);
        }

        protected override void OnRender(GraphicsDevice device, SpriteBatch spriteBatch)
        {
            cursor.Visible = !selected;
            cursorSelected.Visible = selected;
        }

        /// <summary>
        /// Centers the cursor on the value's point along the bar. With Width 200, range 0 to 10,
        /// Value 5 and a 20-wide cursor, x = 200 / 10 * 5 - 10 = 90; with Height 40 and a 20-high
        /// cursor, y = 10. MaxValue must differ from MinValue for a usable position.
        /// </summary>
        private void placeCursor()
        {
            int x = (int)((Width / (maxValue - minValue)) * (this.Value - minValue) - (cursor.Width / 2));
            int y = (int)(Height / 2 - (cursor.Height / 2));
            cursor.X = x;
            cursor.Y = y;
            cursorSelected.X = x;
            cursorSelected.Y = y;

            bg.Width = Width + 80;
            bg.Height = Height;
        }

        protected override void OnLoadGraphicContent(GraphicsDevice myDevice, ContentManager myLoader)
        {

        }
    }
}
