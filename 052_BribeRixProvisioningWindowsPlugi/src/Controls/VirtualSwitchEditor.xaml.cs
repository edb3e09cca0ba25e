using System.Windows.Controls;
using log4net;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Controls
{
    /// <summary>
    /// Interaction logic for virtual switches editor
    /// </summary>
    public partial class VirtualSwitchEditor : UserControl
    {
        /// <summary>
        /// Editor control with no code beyond loading its XAML.
        /// </summary>
        public VirtualSwitchEditor()
        {
            InitializeComponent();
        }
    }
}
