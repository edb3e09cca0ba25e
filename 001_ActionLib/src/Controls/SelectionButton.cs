using System.Windows;
using System.Windows.Controls;
using JaltaNex.Interaction;

namespace ActionLib.Controls
{
    /// <summary>
    /// One choice of a SelectionControl: a button with a text, the value it stands for and the item
    /// that is told of the click.
    /// </summary>
    public class SelectionButtonControl : UserControl
    {
        public Button btnSelection;
        public TextBlock btnText;
        public int value;
        public event SelectionButtonControlClickhandler clickEvent;

        private IClickableSelectionItem selectionItem;

        public SelectionButtonControl(IClickableSelectionItem selectionItem)
        {
            this.selectionItem = selectionItem;
            btnText = new TextBlock { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
            btnSelection = new Button { Content = btnText, Margin = new Thickness(2) };
            btnSelection.Click += delegate { onClick(); };
            Content = btnSelection;
        }

        // The SelectionControl takes the value first, so the item's click handler reads the new choice.
        private void onClick()
        {
            if (clickEvent != null)
                clickEvent(this);
            if (selectionItem != null)
                selectionItem.onClick(this);
        }
    }
}
