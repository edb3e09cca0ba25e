/*
 * User control that hosts a date picker and keeps a click listener when one is passed to its
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace ActionLib.Controls
{
    public partial class DatePickerBase : UserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private IControlClickable clickListener;

        public DatePickerBase()
        {
            InitializeComponent();
        }

        public DatePickerBase(IControlClickable clickListener)
        {
            InitializeComponent();
            this.clickListener = clickListener;
        }

        /// <summary>
        /// Does nothing when the date picker loses focus.
        /// </summary>
        private void dpContent_LostFocus_1(object sender, RoutedEventArgs e)
        {
        }
    }
}
