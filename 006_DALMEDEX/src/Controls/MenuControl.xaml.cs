/*
 * Menu of tiles in a wrap panel with one highlighted focused entry. Two parallel lists hold each
 * item's listener and its tile at the same index; addNewMenuItem appends to both and
 * removeAllItems clears both, so an index means the same entry in each. FocusedIndex wraps around,
 * so focusNext and focusPrevious cycle through the entries. Clicking a tile moves focus to it, and
 * every focus change repaints all tiles: the focused one with SelectedColor, the rest with the
 * palette.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;

using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using System.Windows.Media;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für MenuControl.xaml
    /// </summary>
    public partial class MenuControl : UserControl, IMenuControlBase
    {
        public const string SelectedColor = "#E68700";
        public int BtnWidth;
        public int BtnHeight;
        /// <summary>
        /// Palette for unselected tiles, picked by index modulo its length; with one entry every
        /// unselected tile gets the same brush.
        /// </summary>
        private string[] buttonColors = new string[] { "#78B2BF" };

        private int _focused = 0;

        private List<IClickable> menuItemList = new List<IClickable>();
        private List<MenuButtonControl> menuButtonControlList = new List<MenuButtonControl>();

        public MenuControl()
        {
            InitializeComponent();
        }

        public MenuControl(int btnWidth, int btnHeight)
        {
            InitializeComponent();
            this.BtnWidth = btnWidth;
            BtnHeight = btnHeight;
        }

        #region IMenuControlBase Members

        public void addNewMenuItem(string title, IClickableMenuItem menuItem, bool hasSubMenu)
        {
            MenuButtonControl mybutton = new MenuButtonControl(menuItem, hasSubMenu);
            mybutton.Width = BtnWidth;
            mybutton.Height = BtnHeight;
            mybutton.btnText.Text = title;
            // The text is kept 65 units narrower than the tile.
            mybutton.btnText.Width = BtnWidth - 65;
            wrapPanel.Children.Add(mybutton);

            menuItemList.Add(menuItem);
            menuButtonControlList.Add(mybutton);
            mybutton.clickEvent += new MenuButtonControlClickhandler(menuItemClick);
            
           
           // The index here is Count after adding (1 for the first item), while focus passes the
           // 0-based position; with a one-entry palette both come to 0.
           setButtonColors(mybutton, this.menuItemList.Count);
        }

        private void setButtonColors(MenuButtonControl mybutton, int btnIndex)
        {
            BrushConverter conv = new BrushConverter();
            int index = btnIndex % buttonColors.Length;
            Brush brush = (Brush)conv.ConvertFrom(buttonColors[index]);
            // A frozen brush cannot be changed, which lets WPF share it cheaply.
            brush.Freeze();
            mybutton.btnControl.Background = brush;
        }

        /// <summary>
        /// Finds the clicked tile by reference; a tile not in the list leaves focus unchanged.
        /// </summary>
        private void menuItemClick(MenuButtonControl menu)
        {
            for (int i = 0; i < menuButtonControlList.Count; i++)
            {
                if (menu == menuButtonControlList[i])
                {
                    focus(i);
                    return;
                }
            }
        }

        public void removeAllItems()
        {
            // _focused is not reset here, so focusFirst or another focus call sets it again once
            // new items are added.
            wrapPanel.Children.Clear();
            menuItemList.Clear();
            menuButtonControlList.Clear();
        }

        public Control getControl()
        {
            return this;
        }

        public void focusFirst()
        {
            this.FocusedIndex = 0;
            focus(this.FocusedIndex);
        }

        /// <summary>
        /// Sets FocusedIndex through its wrapping setter, repaints every tile, and returns false
        /// without repainting for a negative index.
        /// </summary>
        private bool focus(int index)
        {
            if (menuItemList.Count >= index && index >= 0)
            {
                FocusedIndex = index;
                for (int i = 0; i < this.menuButtonControlList.Count;i++)
                {
                    if (i == FocusedIndex) menuButtonControlList[i].btnControl.Background = getSelectedColor() ;
                    else setButtonColors(menuButtonControlList[i], i);

                }
                return true;
            }
            return false;
        }

        private Brush getSelectedColor()
        {
            BrushConverter conv = new BrushConverter();
            Brush brush = (Brush)conv.ConvertFrom(SelectedColor);
            brush.Freeze();
            return brush;
        }

        public void focusNext()
        {
            // Example: with 3 items at index 2, the setter turns 3 into 0, so focus moves back to
            // the first tile.
            this.FocusedIndex = this.FocusedIndex + 1;
            focus(this.FocusedIndex);
        }

        public void focusPrevious()
        {
            // Example: at index 0 the setter turns -1 into Count - 1, so focus moves to the last
            // tile.
            this.FocusedIndex = this.FocusedIndex - 1;
            focus(this.FocusedIndex);
        }

        public void focusLast()
        {
            // With no items this is -1, which the setter keeps as -1, and focus then returns
            // false.
            this.FocusedIndex = this.menuItemList.Count - 1;
            focus(this.FocusedIndex);
        }

        public object getFocused()
        {
            // On an empty menu this indexer throws ArgumentOutOfRangeException.
            return this.menuItemList[this.FocusedIndex];
        }

        public int FocusedIndex
        {
            get { return _focused; }
            // Example with 4 items: 5 becomes 0, -1 becomes 3, and 2 stays 2.
            set
            {
                if (value < 0) _focused = menuItemList.Count - 1;
                else if (value > menuItemList.Count - 1) _focused = 0;
                else _focused = value;
            }
        }


        public bool focusIndex(int index)
        {
            return focus(index);
        }

        #endregion
    }
}
