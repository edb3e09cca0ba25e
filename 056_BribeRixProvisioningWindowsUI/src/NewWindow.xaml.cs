using System.Windows;
using System.Windows.Input;
using BribeRix.Provisioning.Windows.UI.ViewModels;

namespace BribeRix.Provisioning.Windows.UI
{
    /// <summary>
    /// The main window: shows the current screen and handles the application commands (dimming
    /// behind dialogs, starting and ending a provisioning run).
    /// </summary>
    public partial class NewWindow : Window
    {
        public NewWindow()
        {
            InitializeComponent();
        }

        private NewWindowViewModel ViewModel
        {
            get { return (NewWindowViewModel)DataContext; }
        }

        private void FadeOut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            content.Opacity = 0.3;
        }

        private void FadeIn_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            content.Opacity = 1.0;
        }

        private void Provision_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var provisioning = e.Parameter as ProvisioningViewModel;
            if (provisioning != null)
            {
                ViewModel.CurrentViewModel = provisioning;
                provisioning.Provision();
            }
        }

        private void DoneProvisioning_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.ReturnToProfileScreen();
        }
    }
}
