using System;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    /// <summary>
    /// Every getter falls back to the default both when the element is missing and when its text
    /// does not parse, so a caller cannot tell the two cases apart.
    /// </summary>
    static class XElementExtensions
    {
        /// <summary>
        /// Extracts the integer value from the <see cref="XElement.Value"/> property.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that is to be queried.</param>
        /// <param name="default">If the <paramref name="element"/> has <c>null</c> value, this value is used instead.</param>
        /// <returns>If the conversion completes successfully, the integer number is returned. In case of an error, the <paramref name="default"/> value is returned.
        /// The conversion is done using the <see cref="Int32.TryParse(String,Int32)"/> method.</returns>
        public static int GetIntegerValueOrDefault(this XElement element, int @default = default) =>
            element?.Value.ToNullableInteger() ?? @default;

        /// <summary>
        /// Extracts the long <see cref="Int64"/> value from the <see cref="XElement.Value"/> property.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that is to be queries.</param>
        /// <param name="default">If the <paramref name="element"/> has <c>null</c> value, this value is returned.</param>
        /// <returns>If the conversion completeds successfully, the long number is returned. In case of an error, the <paramref name="default"/> value is returned.
        /// The conversion is done using the <see cref="Int64.TryParse(String,Int64)"/></returns>
        public static long GetLongValueOrDefault(this XElement element, long @default = default) =>
            element?.Value.ToNullableLong() ?? @default;

        /// <summary>
        /// Extracts the decimal value from the <see cref="XElement.Value"/> property.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that is to be queried.</param>
        /// <param name="default">If the <paramref name="element"/> has <c>null</c> value, this value is returned.</param>
        /// <returns>If the conversion completes successfully, the decimal number is returned. In case of an error, the <paramref name="default"/> value is returned.
        /// The conversion is done using the <see cref="Decimal.TryParse(String,out Decimal)"/> method.</returns>
        public static decimal GetDecimalValueOrDefault(this XElement element, decimal @default = default) =>
            element?.Value.ToNullableDecimal() ?? @default;

        /// <summary>
        /// Extracts the <see cref="Boolean"/> value from the <see cref="XElement.Value"/> property.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> that is to be queried.</param>
        /// <param name="default">If the <paramref name="element"/> has <c>null</c> value, this value is returned.</param>
        /// <returns>If the conversion completes successfully, the boolean value is returned. In case of an error, the <paramref name="default"/> value is returned.
        /// The conversion is done using the <see cref="Boolean.TryParse(String,out Boolean)"/> method.</returns>
        public static bool GetBooleanValueOrDefault(this XElement element, bool @default = default) =>
            element?.Value.ToNullableBoolean() ?? @default;
    }
}
