/*
 * User control whose code-behind only loads its XAML-defined layout when constructed.
 */
using System.Windows.Controls;
using BribeRix.Provisioning.Windows.Shared.Common;

namespace BribeRix.Provisioning.Windows.UI.Views
{
    public partial class BuildProfile : UserControl
    {
        public BuildProfile()
        {
            InitializeComponent();
        }
    }
}
