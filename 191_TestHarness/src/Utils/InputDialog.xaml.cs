/*
 * Asks for one line of text in a modal dialog and returns what was typed, or null if the search
 * button did not end it.
 */
namespace TestHarness.Utils {
    using System.Windows;
    
    
    /// <summary>
    /// Interaction logic for InputDialog.xaml
    /// </summary>
    public partial class InputDialog : System.Windows.Window {
        
        public InputDialog() {
            this.InitializeComponent();
        }

        public static string Prompt(string titleText, string promptText, Window owner =null)
        {
            var idlg = new InputDialog();
            idlg.Owner = owner;
            idlg.Title = titleText;
            idlg.InputBoxTitle.Header = promptText;
            // ShowDialog returns a nullable bool, so only true counts; Cancel or closing the
            // window yields null.
            if( idlg.ShowDialog() == true )
                  return (idlg.textBoxSearch.Text);
            return (null);
        }
        private void buttonPromptSearch_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void buttonPromptCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
