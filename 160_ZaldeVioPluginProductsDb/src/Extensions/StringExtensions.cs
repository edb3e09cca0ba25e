using System.Globalization;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    /// <summary>
    /// All parsers read with the invariant culture so that values in the XML files do not depend on
    /// the machine's regional settings.
    /// </summary>
    static class StringExtensions
    {
        private const NumberStyles AnyStyle = NumberStyles.Any;

        private static readonly CultureInfo InvariantCulture = CultureInfo.InvariantCulture;

        #region Numeric values

        /// <summary>
        /// Converts the string representation of a number to its 32-bit signed integer equivalent.
        /// </summary>
        /// <param name="string">The string that is to be converted.</param>
        /// <returns>If the conversion completes successfully, the converted value is returned;
        /// otherwise <c>null</c> is retuned.</returns>
        public static int? ToNullableInteger(this string @string)
        {
            // NumberStyles.Any also accepts thousands separators, currency symbols, parentheses
            // and exponents; for example "1,000" parses to 1000. A null string simply gives null.
            if (!int.TryParse(@string, NumberStyles.Any, InvariantCulture, out int result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Converts the string representation of a number to its 64-bit signed integer equivalent.
        /// </summary>
        /// <param name="string">The string that is to be converted.</param>
        /// <returns>If the conversion completes successfully, the converted value is returned,
        /// otherwise <c>null</c> is returned.</returns>
        public static long? ToNullableLong(this string @string)
        {
            if (!long.TryParse(@string, NumberStyles.Any, InvariantCulture, out long result))
            {
                return null;
            }

            return result;
        }

        public static double? ToNullableDouble(this string @string)
        {
            if (!double.TryParse(@string, NumberStyles.Any, InvariantCulture, out double result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Converts the string representation of an amount of money to its <see cref="decimal"/> equivalent.
        /// </summary>
        /// <param name="string">The string that is to be converted.</param>
        /// <returns>If the conversion completes successfully, the converted value is returned;
        /// otherwise <c>null</c> is returned.</returns>
        public static decimal? ToNullableDecimal(this string @string)
        {
            // Parsing with the invariant culture means "12.50" always reads as twelve and a half,
            // whatever the machine culture is.
            if (!decimal.TryParse(@string, NumberStyles.Any, InvariantCulture, out decimal result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Converts the string representation of a true or false value to its <see cref="bool"/> equivalent.
        /// </summary>
        /// <param name="string">The string that is to be converted.</param>
        /// <returns>If the conversion completes successfully, the converted value is returned;
        /// otherwise <c>null</c> is returned.</returns>
        public static bool? ToNullableBoolean(this string @string)
        {
            // Only "True" or "False", in any case and with surrounding whitespace, are accepted;
            // "1" or "yes" give null.
            if (!bool.TryParse(@string, out var result))
            {
                return null;
            }

            return result;
        }

        #endregion

        #region Date and time

        /// <summary>
        /// Converts the string representation of a time interval to its <see cref="System.TimeSpan"/>equivalent.
        /// </summary>
        /// <param name="string">The string that is to be converted.</param>
        /// <returns>If the conversion completes successfully, the converted value is returned; otherwise
        /// <c>null</c> is returned.</returns>
        public static System.TimeSpan? ToNullableTimeSpan(this string @string)
        {
            if (!System.TimeSpan.TryParse(@string, InvariantCulture, out System.TimeSpan result))
            {
                return null;
            }

            return result;
        }

        #endregion
    }
}
