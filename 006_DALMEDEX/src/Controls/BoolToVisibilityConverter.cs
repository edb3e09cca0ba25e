/*
 * Binding converter that maps true to Visible and false to Collapsed; going back, only Visible
 * gives true, so Hidden and Collapsed both give false.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace DALMEDEX.Controls
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a boolean, such as null, makes this cast throw.
            bool v = (bool)value;
            if (v)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility v = (Visibility)value;
            if (v == Visibility.Visible)
                return true;
            else
                return false;
        }
    }
}
