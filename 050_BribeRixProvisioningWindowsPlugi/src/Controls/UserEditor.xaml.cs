/*
 * Code-behind for the UserEditor control; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace BribeRix.Provisioning.Windows.Plugins.User.Controls
{
    /// <summary>
    /// Interaction logic for UserEditor.xaml
    /// </summary>
    public partial class UserEditor : UserControl
    {
        public UserEditor()
        {
            InitializeComponent();
        }
    }
}
