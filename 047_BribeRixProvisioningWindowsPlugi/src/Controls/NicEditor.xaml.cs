using System.Windows.Controls;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.Controls
{
    /// <summary>
    /// Interaction logic for NicEditor.xaml
    /// </summary>
    public partial class NicEditor : UserControl
    {
        public NicEditor()
        {
            // Loads the XAML; until then IpTextBox and the other named fields are null.
            InitializeComponent();
        }
    }
}
