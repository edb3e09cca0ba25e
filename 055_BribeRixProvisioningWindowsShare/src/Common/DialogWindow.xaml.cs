using System.Windows;
using System.Windows.Input;

namespace BribeRix.Provisioning.Windows.Shared.Common
{
    /// <summary>
    /// The message box of the view models: shows a DialogViewModel and closes on CloseDialog.
    /// </summary>
    public partial class DialogWindow : Window
    {
        public DialogWindow()
        {
            InitializeComponent();
        }

        private void CloseDialog_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }
    }
}
