/*
 * A modal dialog whose OK button sets a static, process-wide critical-error flag and then closes;
 * nothing in this class clears it.
 */
using System.Windows;

namespace BribeRix.Provisioning.Windows.Shared
{
    public partial class CriticalModal
    {
        public static bool _criticalError;

        public CriticalModal()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            _criticalError = true;
            Close();
        }
    }
}
