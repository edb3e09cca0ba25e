/*
 * Parses compact invariant-culture date strings into DateTime for the converter factory.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace ZaldeVio.Plugin.Workflows.Parser
{
    [Export(typeof(ICustomParser))]
    public class DateTimeCustomParser : CustomParserBase<DateTime>
    {
        public override object Parse(string value)
        {
            DateTime dateTime;
            var culture = CultureInfo.InvariantCulture;

            // Tries yyyyMMdd, then yyyyMMddHHmm; exact parsing means the value's length decides
            // which format can match.
            if (DateTime.TryParseExact(value, "yyyyMMdd", culture, DateTimeStyles.None, out dateTime) ||
                DateTime.TryParseExact(value, "yyyyMMddHHmm", culture, DateTimeStyles.None, out dateTime))
            {
                return dateTime;
            }

            // Anything else must be yyyyMMddHHmmss, or ParseExact throws a FormatException.
            return DateTime.ParseExact(value, "yyyyMMddHHmmss", culture);
        }
    }
}
