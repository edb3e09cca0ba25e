namespace ZaldeVio.Contracts.Reports
{
    using System;
    using System.Globalization;
    using ZaldeVio.Framework;

    /// <summary>
    /// The side on which a value is padded to its column size.
    /// </summary>
    public enum Pad
    {
        Left,
        Right
    }

    /// <summary>
    /// Base for a report template over the model <typeparamref name="T"/>: fixed-width column helpers.
    /// </summary>
    public class ReportTemplateBase<T>
    {
        public T Model { get; set; }

        private readonly System.Text.StringBuilder _output = new System.Text.StringBuilder();

        /// <summary>
        /// Writes the report: the body of the extension's Razor template (see ReportTemplate).
        /// </summary>
        public virtual void Execute()
        {
        }

        public void Write(object value)
        {
            _output.Append(value);
        }

        public void WriteLiteral(string text)
        {
            _output.Append(text);
        }

        public override string ToString()
        {
            return _output.ToString();
        }

        public string Decimal(decimal number, string decimalSeparator, string thousandSeparator, int decimalPlaces, int size = 39, Pad align = Pad.Left)
        {
            var format = new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator, NumberGroupSeparator = thousandSeparator };
            return Align(number.ToString("N" + decimalPlaces, format), size, align);
        }

        public string Date(DateTime dateTime, string format, int size = 39, Pad align = Pad.Left)
        {
            return Align(dateTime.ToString(format, CultureInfo.InvariantCulture), size, align);
        }

        public string Time(Time time, string format, int size = 39, Pad align = Pad.Left)
        {
            return Align(DateTime.MinValue.Add(time).ToString(format, CultureInfo.InvariantCulture), size, align);
        }

        private static string Align(string text, int size, Pad align)
        {
            return align == Pad.Left ? text.PadLeft(size) : text.PadRight(size);
        }
    }
}
