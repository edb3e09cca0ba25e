/*
 * Converts a bound value into visibility for WPF: null becomes Visible and anything else
 * Collapsed, one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ActionLib.Resources
{
    public class NullToVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType,
              object parameter, CultureInfo culture)
        {
            // Anything other than null, including an empty string, collapses the element.
            return value == null ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType,
             object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
