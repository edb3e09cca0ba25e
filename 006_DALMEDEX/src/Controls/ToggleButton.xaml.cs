/*
 * Toggle control that shows an ISettable's title and current state and calls its enable or disable
 * method when clicked.
 */
using System.Windows;
using System.Windows.Controls;
using DALMEDEX.Settings;
using JaltaNex;

namespace DALMEDEX.Controls {
    /// <summary>
    /// Interaction logic for ToggleButton.xaml
    /// </summary>
    public partial class ToggleButton : System.Windows.Controls.UserControl {
        private ISettable setter;

        public ToggleButton() {
            this.InitializeComponent();
        }

        public ToggleButton(ISettable setter) : this() {
            btnToggleLabel.Text = setter.Title;
            this.setter = setter;

            btnToggle.IsChecked = setter.IsActive;
        }


        /// <summary>
        /// Only a checked or unchecked state acts, so an indeterminate (null) state does nothing.
        /// Clicks are also ignored when the parameterless constructor was used, because setter is
        /// null then.
        /// </summary>
        private void btnToggle_Click(object sender, RoutedEventArgs e) {
            if (setter != null) {
                if (btnToggle.IsChecked == true) {
                    setter.enable();
                } else if (btnToggle.IsChecked == false) {
                    setter.disable();
                }

            }
        }
    }
}
