/*
 * A user control that wraps the PasswordBox txtBox and exposes setting, reading and focusing its
 * password through ITextInputable.
 */
using System.Windows.Controls;
using System.Windows.Input;


namespace ActionLib.Controls
{
    public partial class CustomPassWordBox : UserControl, ITextInputable
    {
        public CustomPassWordBox()
        {
            InitializeComponent();
        }

        public void setText(string text)
        {
            txtBox.Password = text;
        }

        public string getText()
        {
            return txtBox.Password;
        }

        /// <summary>
        /// Selecting all lets the next keystrokes replace the current password.
        /// </summary>
        public void focus()
        {
            Keyboard.Focus(txtBox);
            txtBox.SelectAll();
            txtBox.UpdateLayout();
        }
    }
}
