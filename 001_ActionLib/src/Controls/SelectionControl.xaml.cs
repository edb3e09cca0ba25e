/*
 * Builds a row of selectable buttons inside wrapButtonPanel, one for each item added through
 * addNewSelectionItem, and tracks which one is chosen. Each new button is created around its item,
 * sized, titled, tagged with an integer and painted in the unselected color. Its clickEvent routes
 * back to selectionItemClick. That method copies the button's integer into the public value field
 * and calls focus, which repaints every button so only the clicked one shows the selected color.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using JaltaNex.Interaction;

namespace ActionLib.Controls
{
    /// <summary>
    /// SelectionControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SelectionControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Hex color strings are turned into brushes by BrushConverter each time a button is
        /// repainted.
        /// </summary>
        public  const string SelectedColor = "#E68700";
        public const string UnSelectedColor = "#78B2BF";
        /// <summary>
        /// Holds the value of the last clicked button and stays 0 until the first click.
        /// </summary>
        public int value= new int();
        /// <summary>
        /// Both lists grow together in addNewSelectionItem, so an index in one matches the same
        /// entry in the other.
        /// </summary>
        private List<IClickableSelectionItem> selectionList = new List<IClickableSelectionItem>();
        private List<SelectionButtonControl> selectionButtonControlList = new List<SelectionButtonControl>();
        private double BtnWidth = 200;
        private double BtnHeight = 80;
        public SelectionControl()
        {
            InitializeComponent();
        }

      
        public void addNewSelectionItem(string title, int value, IClickableSelectionItem selectionItem)
        {
            SelectionButtonControl newUc = new SelectionButtonControl(selectionItem);
            newUc.Width = BtnWidth;
            newUc.Height = BtnHeight;
            newUc.btnText.Text = title;
            newUc.value = value;
            // The text is kept 65 units narrower than the button, which gives 135 with the default
            // width of 200.
            newUc.btnText.Width = BtnWidth - 65;
            
            this.wrapButtonPanel.Children.Add(newUc);
            this.selectionList.Add(selectionItem);
            this.selectionButtonControlList.Add(newUc);
            newUc.clickEvent += new SelectionButtonControlClickhandler(selectionItemClick);
            this.setButtonColors(newUc, SelectionControl.UnSelectedColor);
        }
        
        private void setButtonColors(SelectionButtonControl selectionButtonControl, string color)
        {

            BrushConverter converter = new BrushConverter();
            Brush brush = (Brush)converter.ConvertFrom(color);
            brush.Freeze();
            selectionButtonControl.btnSelection.Background = brush;
        }
        /// <summary>
        /// item selection
        /// </summary>
        /// <param name="selection"></param>
        private void selectionItemClick(SelectionButtonControl selection)
        {
            for (int i = 0; i < this.selectionButtonControlList.Count; i++)
            {

                // Buttons are matched by reference, and the matching index is the one that focus
                // highlights.
                if (selection == this.selectionButtonControlList[i])
                {
                    this.value = selection.value;
                    this.focus(i);
                    return;
                }
                
            }
        }

        private void focus(int index)
        {
            for (int i = 0; i < this.selectionButtonControlList.Count; i++)
            {
                if (i == index)
                    this.setButtonColors(this.selectionButtonControlList[i], SelectionControl.SelectedColor);
                else
                    this.setButtonColors(this.selectionButtonControlList[i], SelectionControl.UnSelectedColor);
            }
        }
        
        private void cleanValues()
        {
            this.selectionButtonControlList.Clear();
            this.selectionList.Clear();
        }
    }
}
