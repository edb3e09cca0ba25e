/*
 * Parses "HH:mm" or "HH:mm:ss" strings into a Time value via the time of day of a parsed DateTime.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using ZaldeVio.Framework;

namespace ZaldeVio.Plugin.Workflows.Parser
{
    [Export(typeof (ICustomParser))]
    public class TimeCustomParser : CustomParserBase<Time>
    {
        public override object Parse(string value)
        {
            DateTime dateTime;
            var culture = CultureInfo.InvariantCulture;

            if (DateTime.TryParseExact(value, "HH:mm", culture, DateTimeStyles.None, out dateTime))
            {
                return GetTime(dateTime);
            }

            // Other forms make ParseExact throw a FormatException.
            dateTime = DateTime.ParseExact(value, "HH:mm:ss", culture);

            return GetTime(dateTime);
        }

        private Time GetTime(DateTime dateTime)
        {
            // For example "09:30" gives a TimeOfDay of 9 hours 30 minutes, which is then cast to
            // Time.
            return (Time)dateTime.TimeOfDay;
        }
    }
}
