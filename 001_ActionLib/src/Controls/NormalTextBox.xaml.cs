/*
 * Implements ITextInputable by reading and writing an inner text box; focus() gives it keyboard
 * focus with its whole text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActionLib.Controls
{
    public partial class NormalTextBox : UserControl, ITextInputable
    {
        public NormalTextBox()
        {
            InitializeComponent();
        }

        public void setText(string text)
        {
            txtBox.Text = text;
        }

        public string getText()
        {
            return txtBox.Text;
        }

        public void focus()
        {
            Keyboard.Focus(txtBox);
            moveCaretToEnd();
            // Selection comes after the caret move, so typing replaces the existing text.
            txtBox.SelectAll();
        }

        public void moveCaretToEnd()
        {
            // Skipped for empty text, where the caret index is already 0.
            if (txtBox.Text.Length > 0)
            {
                txtBox.CaretIndex = txtBox.Text.Length;
            }
        }
    }
}
