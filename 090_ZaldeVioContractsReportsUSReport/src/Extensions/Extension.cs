/*
 * Extension helpers for report code: finding a node section by name, rounding decimals, and string
 * helpers for taking the right end, exact date and time parsing, Luhn check digits, and POS id and
 * number formatting. The parsers are layered: each ParseExact method calls its TryParseExact
 * counterpart, which uses the invariant culture and returns null on failure, and the ParseExact
 * method then turns null into the type's default value.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Extensions
{
    public static class ReportsNodesExtensions
    {
        public static ReportsNodeConfig GetNodeConfig(this ListSectionHolder<ReportsNodeConfig> reportsNodes , string nodeName)
        {
           // Returns null when no node matches; a null nodeName matches only a node whose NodeName
           // value is also null.
           return reportsNodes.FirstOrDefault(c => string.Equals(c.NodeName.Value, nodeName, StringComparison.InvariantCultureIgnoreCase));
        }
    }

    public static class DecimalExtensions
    {
        /// <summary>
        /// Rounds half away from zero, except when the scaled value's fraction is exactly +0.5,
        /// where it floors instead. Examples: 2.345 to 2 places scales to 234.5, floors to 234 and
        /// gives 2.34; 2.346 gives 2.35; -2.345 has a fraction of -0.5, so it goes to Math.Round
        /// and gives -2.35. The (int) cast throws OverflowException if the scaled value is outside
        /// the int range.
        /// </summary>
        public static decimal Round(this decimal number , int decimals)
        {
            // Math.Pow works in double, so the multiplier passes through a double; for small
            // counts such as 2 it is exactly 100.
            var multipliplier = Convert.ToDecimal(Math.Pow(10, decimals));
            var roundedNumber = (number * multipliplier);
            var isSuperficialRoundingIssue = (roundedNumber - (int)roundedNumber).Equals(0.5m);
            if (isSuperficialRoundingIssue)
            {
                return Math.Floor(number * multipliplier) / multipliplier;
            }
            return Math.Round(number, decimals, MidpointRounding.AwayFromZero);
        }
    }

    public static class StringExtensions
    {
        public static string Right(this string value , int length)
        {
            // Returns the whole string when it is no longer than length, and "12345".Right(3)
            // gives "345"; a null value throws on Length.
            return value.Length <= length ? value : value.Substring(value.Length - length, length);
        }

        internal static DateTime ParseExactDateTime(this string dateTime, params string[] formats)
        {
            // A failed parse yields DateTime.MinValue, which the session filters then sort or
            // compare like any other date.
            return dateTime.TryParseExactDateTime(formats) ?? default(DateTime);
        }

        internal static TimeSpan ParseExactTimeSpan(this string time, params string[] formats)
        {
            return time.TryParseExactTimeSpan(formats) ?? default(TimeSpan);
        }

        internal static DateTime? TryParseExactDateTime(this string dateTime, params string[] formats)
        {
            DateTime result;
            // With the invariant culture and DateTimeStyles.None, the input must match one of the
            // formats exactly, with no extra whitespace.
            if (DateTime.TryParseExact(dateTime, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
                return result;

            return null;
        }

        internal static TimeSpan? TryParseExactTimeSpan(this string time, params string[] formats)
        {
            TimeSpan result;
            if (TimeSpan.TryParseExact(time, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.TimeSpanStyles.None, out result))
                return result;

            return null;
        }

        /// <summary>
        /// Computes the Luhn check digit of the digits in value, ignoring non-digits. After
        /// reversal, index 0 (the rightmost digit) is doubled, because the check digit will sit to
        /// its right. For "7992739871", the doubled positions sum to 28 and the others to 39, a
        /// total of 67, so the result is (10 - 7) % 10 = 3.
        /// </summary>
        public static string CalculateLuhnDigit(this string value)
        {
            Func<char, int> even = c => Convert.ToInt32(c.ToString());

            Func<char, int> odd = c =>
            {
                var number = Convert.ToInt32(c.ToString())*2;
                if (number > 9)
                {
                    // For a doubled value from 10 to 18, number % 10 + 1 equals the sum of its
                    // digits; for example 16 becomes 6 + 1 = 7.
                    number = (number%10) + 1;
                }
                return number;
            };

            var allFunctions = new[] { odd, even };

            // reversing the string gets the even/odd right in the algorithm
            var digits = System.Text.RegularExpressions.Regex.Replace(value, @"\D+", string.Empty).Reverse().ToArray();

            var luhn = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                luhn += allFunctions[i % 2](digits[i]);
            }
            // The outer % 10 maps a total that is already a multiple of ten to 0 rather than 10;
            // an input with no digits gives "0".
            return ((10 - (luhn % 10)) % 10).ToString();
        }

        public static string GetPosIdFormated(this string value)
        {
            // The "POS" check is case-sensitive, but the match itself ignores case; any value
            // without "POS" falls to the "FOE" pattern. Leading zeros are dropped, so "POS0012"
            // gives "12", while "POS000" or no match gives an empty string.
            var regex = value.Contains("POS") ? @"(?<=POS)\d+" : @"(?<=FOE)\d+";

            return System.Text.RegularExpressions.Regex.Match(value, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase).Value.TrimStart('0');
        }

        public static string GetOrbNumberFormatted(this string value)
        {
            // Pads an odd-length value with one leading space to make its length even, so "123"
            // becomes " 123"; even lengths come back unchanged.
            return (value.Length%2 != 0) ? value.PadLeft(value.Length + 1) : value;
        }
    }
}
