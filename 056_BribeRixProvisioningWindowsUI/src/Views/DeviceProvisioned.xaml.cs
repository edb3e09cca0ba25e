/*
 * Window whose code-behind loads its XAML layout and closes on OK, without setting any dialog
 * result for the caller.
 */
using System.Windows;
using BribeRix.Provisioning.Windows.Shared.Common;

namespace BribeRix.Provisioning.Windows.UI.Views
{
    /// <summary>
    /// Interaction logic for DeviceProvisioned.xaml
    /// </summary>
    public partial class DeviceProvisioned
    {
        public DeviceProvisioned()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

    }
}
