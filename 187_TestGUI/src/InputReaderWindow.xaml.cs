/*
 * Dialog that collects a text value: callers set Description as the prompt, show the window, then
 * read Input once the OK button has closed it.
 */
using System.Windows;
using System.Windows.Controls;

namespace TestGUI
{
    /// <summary>
    /// Interaction logic for InputReaderWindow.xaml
    /// </summary>
    public partial class InputReaderWindow : Window
    {
        public string Input
        {
            get { return txtInput.Text; }
            set { txtInput.Text = value; }
        }

        public string Description
        {
            set { lblDecsription.Content = value; }
        }
        public InputReaderWindow()
        {
            InitializeComponent();
            // Clears the text box so Input reads empty until the user types.
            Input = "";
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
