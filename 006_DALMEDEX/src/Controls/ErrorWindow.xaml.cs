/*
 * Message window with up to two buttons whose labels are chosen by the caller; pressing either one
 * simply closes the window.
 */
using System.Windows;
using JaltaNex.Error;
using JaltaNex;
using System.Windows.Input;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        public ErrorWindow()
        {
            InitializeComponent();
        }

        public ErrorWindow(string errorMsg, string title, string OKButtonName, string CancelButtonName)
        {
            InitializeComponent();
            this.errText.Text = errorMsg;
            this.Title = title;

            // A null or empty name hides that button; Hidden keeps its layout space, so the other
            // button does not move.
            if (string.IsNullOrEmpty(OKButtonName)) btnOK.Visibility = Visibility.Hidden;
            else lblOK.Content = OKButtonName;

            if (string.IsNullOrEmpty(CancelButtonName)) btnCancel.Visibility = Visibility.Hidden;
            else lblCancel.Content = CancelButtonName;
        }

        /// <summary>
        /// Both click handlers only close the window and neither sets DialogResult.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Gives OK both logical and keyboard focus once the window has loaded.
        /// </summary>
        private void windowsloaded(object sender, RoutedEventArgs e)
        {
            btnOK.Focus();
            Keyboard.Focus(btnOK);
        }
    }
}
