/*
 * Pairs a text box with on-screen key buttons that all share button_Click, and adds a subtitle
 * label and accessors to read or replace the text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ActionLib.Controls
{
    /// <summary>
    /// TextBoxWithKeyboard.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TextBoxWithKeyboard : System.Windows.Controls.UserControl
    {
        public TextBoxWithKeyboard()
        {
            InitializeComponent();
            txtText.Text = string.Empty;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            string strResult = "";
            // A button whose CommandParameter is BACK deletes the last character, so "abc" becomes
            // "ab". Any other button appends its Content, so pressing a "d" key turns "ab" into
            // "abd".
            switch (btn.CommandParameter.ToString())
            {
                case "BACK":
                    strResult = this.txtText.Text;
                    // An empty box is left unchanged, because Remove would otherwise be called
                    // with -1.
                    if (strResult.Length > 0)
                        txtText.Text = strResult.Remove(strResult.Length - 1);
                    break;
                default:
                    this.txtText.Text = this.txtText.Text + btn.Content.ToString();
                    break;
            }
            

        }


        public void setTitle(string title)
        {
            this.lblSubTitle.Content = title;
        }

        public string getText()
        {
            return txtText.Text;
        }

        public void setvalue(string value)
        {
            this.txtText.Text = value;
        }
    }
}
