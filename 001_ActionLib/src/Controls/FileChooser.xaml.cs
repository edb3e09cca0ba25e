/*
 * A user control that pairs a text field with a Browse button. Clicking Browse opens a file dialog
 * filtered on a configurable extension, and a confirmed choice puts the chosen path into the
 * field. getText, setText and focus pass straight through to that field. setExtension only changes
 * the field that the dialog reads when it is built, so it takes effect on the next Browse click.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;
using JaltaNex;

namespace ActionLib.Controls
{
    public partial class FileChooser : UserControl, ITextInputable
    {
        string lannelixExt = ".gz";
        public FileChooser()
        {
            InitializeComponent();
            this.btnBrowse.Content = StringGenerator.translateString("#Browse");
        }

        private void bChooseFileDialog_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = lannelixExt;
            // The filter lists three choices, in this order: the configured extension, .txt and
            // all files.
            dialog.Filter = "LANNELIX Files(*"+lannelixExt+")|*"+lannelixExt+"|" + "Text Files (.txt)|*.txt|All Files (*.*)|*.*";
            bool? result = dialog.ShowDialog();

            // ShowDialog returns false or null when the dialog is dismissed, so only a confirmed
            // choice replaces the current text.
            if (result == true) 
            {
                setText(dialog.FileName);
            }
        }

        public void setExtension(string ext)
        {
            lannelixExt = ext;
        }

        public string getText()
        {
            return txtResult.getText();
        }

        public void setText(string text)
        {
            txtResult.setText(text);
        }

        public void focus()
        {
            txtResult.focus();
        }
    }
}
