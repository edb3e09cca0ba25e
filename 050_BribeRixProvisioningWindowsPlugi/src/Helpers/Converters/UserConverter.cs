/*
 * Multi-binding converter that builds an Xml.User from three bound values, in the order name,
 * password, type, each turned into text with ToString. It works in one direction only; converting
 * back is not supported.
 */
using BribeRix.Provisioning.Windows.Plugins.User.Xml;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BribeRix.Provisioning.Windows.Plugins.User.Helpers.Converters
{
    public class UserConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array or any count other than exactly three yields null, and each of the
            // three elements must be non-null for ToString to succeed.
            if (values != null && values.Length == 3)
            {
                var name = values[0].ToString();
                var password = values[1].ToString();
                var type = values[2].ToString();

                // A new User is created on every conversion, so each change to a bound value
                // produces a fresh object.
                return new Xml.User() { Name = name, Password = password, Type = type };
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
