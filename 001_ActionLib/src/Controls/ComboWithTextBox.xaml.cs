/*
 * Forwards the numeric keypad plus and minus keys to the inner CmbBoxBase control, which steps its
 * selection one item forward or back. The parameterized constructor also stores column widths and
 * makes the control its own DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaltaNex;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Xceed.Wpf.Toolkit;

namespace ActionLib.Controls
{
    public partial class ComboWithTextBox : UserControl
    {
        private IControlClickable clickListener;
        
        public double CmbWidth { get; set; }
        public double TxtWidth { get; set; }
        public ComboWithTextBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Widths are assigned before DataContext. The properties raise no change notification, so
        /// bindings only see the values that are in place when the context is set.
        /// </summary>
        public ComboWithTextBox(IControlClickable clickListener, int cmbWidth, int txtWidth) : this()
        {
            CmbWidth = cmbWidth;
            TxtWidth = txtWidth;
            DataContext = this;
            this.clickListener = clickListener;
        }

        /// <summary>
        /// Stepping stops at the first and last items because the inner methods check the bounds.
        /// Setting Handled stops the key from bubbling further.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Add)
            {
                CmbBoxBase.incrementIndex();
                e.Handled = true;
            }
            // key가 마이너스일때
            else if (e.Key == Key.Subtract)
            {
                this.CmbBoxBase.decrementKey();
                e.Handled = true;
            }

        } // end UserControl_KeyDown
    }
}
