using System.Windows;
using System.Windows.Controls;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaction logic for WaitControl.xaml
    /// </summary>
    public partial class WaitControl : UserControl
    {
        /// <summary>
        /// start() places this in the content area until menu or action content replaces it.
        /// </summary>
        public WaitControl()
        {
            InitializeComponent();
        }
    }
}
