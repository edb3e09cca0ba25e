/*
 * Shows a titled message either modally through the static Show or non-modally through the
 * instance Show; the OK handler picks how to close from which path opened the window.
 */
namespace TestHarness.Util {
    using System.Windows;
    
    
    /// <summary>
    /// Interaction logic for ShowMessage.xaml
    /// </summary>
    public partial class ShowMessage : System.Windows.Window {
        
        /// <summary>
        /// Set only by the instance Show, so the OK handler knows ShowDialog was not used.
        /// </summary>
        private bool isModeless;
        
        public ShowMessage() {
            this.InitializeComponent();
        }

        public bool Show(string titleText, string msgText, bool ShowButton, Window owner =null)
        {
            if (ShowButton)
                OkButton.Visibility = System.Windows.Visibility.Visible;
            else
                OkButton.Visibility = System.Windows.Visibility.Collapsed;
                
            Owner = owner;
            this.Title = titleText;
            textBox.Text = msgText;
            isModeless = true;
            Show();
            return true;
        }
        public static bool Show(string titleText, string msgText, Window owner =null)
        {
            var wnd = new ShowMessage();
            wnd.Owner = owner;
            wnd.Title = titleText;
            wnd.textBox.Text = msgText;
            wnd.ShowDialog();
            return true;
        }
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows setting DialogResult only on a window opened with ShowDialog, so a
            // modeless window closes itself; for a modal one the assignment also closes it.
            if (isModeless)
                this.Close();
            else
                this.DialogResult = true;
        }
    }
}
