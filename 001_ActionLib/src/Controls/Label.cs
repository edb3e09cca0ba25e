using System.Windows;
using System.Windows.Controls;

namespace ActionLib.Controls
{
    /// <summary>
    /// Read-only text shown as an action input (IParamLabel).
    /// </summary>
    public class Label : UserControl
    {
        public TextBlock txtLabel;

        public Label()
        {
            txtLabel = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(2), Focusable = true };
            Content = txtLabel;
        }

        public string getText()
        {
            return txtLabel.Text;
        }

        public void setText(string text)
        {
            txtLabel.Text = text;
        }
    }
}
