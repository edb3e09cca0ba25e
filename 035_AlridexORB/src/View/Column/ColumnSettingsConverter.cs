using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Data;
using System.Resources;
using System.Windows;
using Alridex.Utils;
using taldero.Module;

namespace Alridex.ORB.View.Column
{
    public class ColumnSettingsConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ColumnView column = value as ColumnView;
            if (column == null) return null;
            // Looks up the resource key "Column[index].parameter". With index 2 and parameter
            // Title, that gives "Column[2].Title". The text is turned into the bound property's type
            // (a colour into a Brush, "0.7" into a double).
            return TypeDescriptor.GetConverter(targetType).ConvertFromInvariantString(MainWindow.Current.resourceManager.GetString(string.Format("Column[{0}].{1}", column.ColumnIndex, parameter))); 
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the value unchanged, so the conversion is effectively one-way.
            return value;
        }
    }
}
