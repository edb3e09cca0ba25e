/*
 * One row of an input form, a title label next to a hosted control. The row's height follows the
 * hosted control's visibility: zero while it is not visible, the recorded height when it is. The
 * owning control lines rows up through fitLabelSize and fitContentSize, which only ever widen.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für InputContainer.xaml
    /// </summary>
    public partial class InputContainer : UserControl
    {

        /// <summary>
        /// Minimum width given to a hosted control with a smaller explicit width.
        /// </summary>
        public const double DEFAULT_WIDTH = 200;
        private Control child;
        public double ControlHeight = 0;
        public double ControlWidth = double.NaN;

        public InputContainer()
        {
            InitializeComponent();
        }

        public InputContainer(String title, Control control)
            : this()
        {
            lblTitle.Text = title == null ? "" : title;
            contenControl.Content = control;
            child = control;
            // An auto-sized control has Width NaN, and NaN < 200 is false, so such controls keep
            // their automatic width.
            if (control.Width < DEFAULT_WIDTH) control.Width = DEFAULT_WIDTH;
            // Height is recorded once here; if the control has no explicit height this is NaN and
            // the row sizes itself.
            ControlHeight = control.Height;
            control.IsVisibleChanged += new DependencyPropertyChangedEventHandler(visibilityChange);
            // Called once by hand so the row starts out matching the control's current visibility.
            visibilityChange(this, new DependencyPropertyChangedEventArgs());
        }

        public void removeChild()
        {
            contenControl.Content = null;
        }
         internal void visibilityChange(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (child.Visibility == Visibility.Visible){
               this.Height = ControlHeight;
               // While this row's own Width is NaN the comparison is false, so the row keeps its
               // automatic width.
               if (!double.IsNaN(ControlWidth))
               if (ControlWidth > this.Width) this.Width = ControlWidth;
               }
            else this.Height = 0;
        }

        internal void fitLabelSize(double width)
        {
            if (lblTitle.Width < width || double.IsNaN(lblTitle.Width))
                lblTitle.Width = width;

        }
        internal void fitContentSize(double width)
        {
            // A zero width carries no size information, so it is ignored rather than shrinking the
            // content area.
            if (width == 0) return;
            if (contenControl.Width < width || double.IsNaN(contenControl.Width))
           {
                contenControl.Width = width;
                // Remembered so that visibilityChange can widen the row when its control becomes
                // visible again.
                ControlWidth = width;
            }

        }
    }
}
