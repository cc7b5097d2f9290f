/*
 * Draws the pause menu over the 1280 by 720 screen and turns key presses into notification
 * strings. The constructor stacks the background, the centred menu panel, the navigation hint, a
 * two-option Menu, the title and a decor strip as child controls. OnKeyPress moves the selection
 * or raises "resume" or "quit" through Notify. OnUpdate moves the menu's selection bar. Key
 * presses and bar movement are both ignored while the form is hidden, so the form can stay
 * attached and just be shown or hidden.
 */
using Alrotec.XEngine.Screen.Controls;
using Alrotec.XEngine.Logic;
using Alrotec.XEngine.Rendering;
using Alrotec.XtremeTableSoccer.GUI.Controls;

namespace Alrotec.XtremeTableSoccer.GUI
{
    public class InGameMenuForm : Form
    {
        TexturedTile bg;
        TexturedTile buttons;
        Menu menu;
        TexturedTile menuBg;
        TexturedTile menuTitle;
        TexturedTile decor;

        public InGameMenuForm()
            : base()
        {
            Width = 1280;
            Height = 720;

            bg = new TexturedTile("Content\\GUI\\InGame\\pause_bg", "Content\\Shaders\\GUI\\TextureAlpha");
            bg.Width = Width;
            bg.Height = Height;
            this.AddChildControl(bg);

            menuBg = new TexturedTile("Content\\GUI\\InGame\\op_menu_bg", "Content\\Shaders\\GUI\\TextureAlpha");
            menuBg.DockMode = DockingModes.XCenter;
            menuBg.Width = 358;
            menuBg.Height = Height;
            // Centres the panel on the 1280-wide screen: 640 - 358 / 2 = 461.
            menuBg.X = 640 - menuBg.Width / 2;
            menuBg.Y = 0;
            this.AddChildControl(menuBg);

            buttons = new TexturedTile("Content\\GUI\\Common\\nav_tooltip", "Content\\Shaders\\GUI\\TextureAlpha");
            buttons.Width = 310;
            buttons.Height = 160;
            buttons.X = 0;
            // Pins the hint to the bottom-left corner: 720 - 160 = 560.
            buttons.Y = Height - buttons.Height;
            this.AddChildControl(buttons);


            menu = new Menu();
            menu.OptionShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";
            menu.BarShaderAsset = "Content\\Shaders\\GUI\\TextureAlpha";

            menu.BarTextureAsset = "Content\\GUI\\InGame\\op_menu_bar";

            menu.OptionSeparation = 50;

            menu.DockMode = DockingModes.XCenter;
            // Uses the panel width, so the menu lines up with the panel at X = 461. The options
            // are the same 358 wide.
            menu.X = 640 - menuBg.Width / 2;
            menu.Y = 350;

            menu.OptionHeight = 63;
            menu.OptionWidth = 358;

            menu.BarWidth = 358;
            menu.BarHeight = 59;

            this.AddChildControl(menu);

            // The first argument is the name that Select later sends through Notify, so the owner
            // must react to exactly "resume" and "quit".
            menu.AddMenuOption("resume", "Content\\GUI\\InGame\\op_resume_normal", "Content\\GUI\\InGame\\op_resume_selected");
            menu.AddMenuOption("quit", "Content\\GUI\\InGame\\op_quit_normal", "Content\\GUI\\InGame\\op_quit_selected");

            menuTitle = new TexturedTile("Content\\GUI\\InGame\\pause_title", "Content\\Shaders\\GUI\\TextureAlpha");
            menuTitle.Width = 358;
            menuTitle.Height = 141;
            menuTitle.X = 640 - menuTitle.Width / 2;
            menuTitle.Y = 200;
            this.AddChildControl(menuTitle);

            decor = new TexturedTile("Content\\GUI\\InGame\\pause_decor", "Content\\Shaders\\GUI\\TextureAlpha");
            decor.Width = Width;
            decor.Height = 362;
            // The docking flags stretch the strip across the width and anchor it to the bottom,
            // and X and Y are left at 0.
            decor.DockMode = DockingModes.XStretch|DockingModes.YBottom;
            decor.X = 0;
            decor.Y = 0;
            this.AddChildControl(decor);

        }


        public override void OnKeyPress(FormKeys key)
        {
            // Keys are ignored while the form is hidden, so input meant for the game does not
            // change the menu selection.
            if (this.Visible)
            {
                base.OnKeyPress(key);
                switch (key)
                {
                    case FormKeys.Up:
                        menu.SelectNextOption();
                        break;

                    case FormKeys.Down:
                        menu.SelectPreviousOption();
                        break;

                    case FormKeys.Select:
                        // Sends the name of whichever option is highlighted, either "resume" or
                        // "quit".
                        this.Notify(menu.SelectedOption.Name);
                        break;

                    case FormKeys.Cancel:
                        // Cancel acts the same as choosing resume.
                        this.Notify("resume");
                        break;
                }
            }
        }

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // The bar only moves while the form is shown.
            if (this.Visible)
                menu.UpdateBarPosition(elapsedTime);
        }
    }
}
