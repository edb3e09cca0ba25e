/*
 * Code-behind for a XAML user control with no logic beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;
namespace BribeRix.Provisioning.Windows.UI.Common.Controls
{
    public partial class Step : UserControl
    {
        public Step()
        {
            InitializeComponent();
        }
    }
}
