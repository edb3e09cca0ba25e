// Stand-in for the Extended WPF Toolkit's TimePicker (Xceed.Wpf.Toolkit, not served by NuGet): a text box that
// shows and parses a time of day, with the nullable Value property that ActionLib reads and writes.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class TimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            "FormatString", typeof(string), typeof(TimePicker), new PropertyMetadata("HH:mm"));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimePicker p = (TimePicker)d;
            DateTime? v = (DateTime?)e.NewValue;
            p.Text = v.HasValue ? v.Value.ToString(p.FormatString, CultureInfo.CurrentCulture) : string.Empty;
        }

        // Typed text becomes the time of day on the date the value already has (today when it has none).
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            TimeSpan t;
            if (string.IsNullOrWhiteSpace(Text))
                Value = null;
            else if (TimeSpan.TryParse(Text, CultureInfo.CurrentCulture, out t))
                Value = (Value ?? DateTime.Today).Date + t;
            else
                OnValueChanged(this, new DependencyPropertyChangedEventArgs(ValueProperty, Value, Value));
        }
    }
}
