/*
 * Modal window whose OK button only closes it. No dialog result or other value is set for the
 * caller.
 */
using System.Windows;
using BribeRix.Provisioning.Windows.Shared.Common;

namespace BribeRix.Provisioning.Windows.UI.Views
{
    public partial class AnotherInstanceModal
    {
        public AnotherInstanceModal()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

    }
}
