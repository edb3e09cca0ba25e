/*
 * Snapshots the current culture's short date and long time patterns, its number separators and
 * currency decimal count, and the current region's currency name and symbol into settable
 * properties when the object is built. Later culture changes do not update an existing instance.
 */
using System.Globalization;

namespace ZaldeVio.Framework.Microkernel.L10N
{
    public class LocalizationFormats
    {
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }
        public string DecimalSeparator { get; set; }
        public string ThousandSeparator { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencySymbol { get; set; }
        public int CurrencyDecimals { get; set; }
        public string CurrencyPositiveFormat { get; set; }
        public string CurrencyNegativeFormat { get; set; }

        public LocalizationFormats()
        {
            var currentCulture = CultureInfo.CurrentCulture;
            var currentRegion = RegionInfo.CurrentRegion;
            var dateTimeFormatInfo = currentCulture.DateTimeFormat;
            var numberFormatInfo = currentCulture.NumberFormat;

            DateFormat = dateTimeFormatInfo.ShortDatePattern;
            TimeFormat = dateTimeFormatInfo.LongTimePattern;
            DecimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            ThousandSeparator = numberFormatInfo.NumberGroupSeparator;
            // Currency name and symbol come from RegionInfo, while the decimal count comes from
            // the culture's NumberFormat, so the two can come from different sources.
            CurrencyName = currentRegion.CurrencyNativeName;
            CurrencySymbol = currentRegion.CurrencySymbol;
            CurrencyDecimals = numberFormatInfo.CurrencyDecimalDigits;
            // These two formats are fixed strings and are not read from the culture's currency
            // patterns.
            CurrencyPositiveFormat = "$ N";
            CurrencyNegativeFormat = "$ -N";
        }
    }
}
