/*
 * String helpers for blank checks, Base64 decoding, lowercasing the first letter, removing accents
 * and parsing JSON. Blank input is returned as is or becomes an empty result instead of throwing.
 */
using System;
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string @string)
        {
            // As an extension method, this works on a null reference without a
            // NullReferenceException.
            return string.IsNullOrWhiteSpace(@string);
        }

        public static bool IsNotNullOrWhiteSpace(this string @string)
        {
            return !@string.IsNullOrWhiteSpace();
        }

        public static byte[] DecodeAsBase64(this string @string)
        {
            // Null or whitespace gives an empty array; any other invalid Base64 throws
            // FormatException.
            if (@string.IsNullOrWhiteSpace())
            {
                return new byte[0];
            }

            return Convert.FromBase64String(@string);
        }

        public static string ToCamelCase(this string @string)
        {
            if (@string.IsNullOrWhiteSpace())
            {
                return @string;
            }

            // Only an uppercase first letter changes, e.g. "StoreId" becomes "storeId", while
            // "storeId" or "1abc" come back unchanged.
            if (!char.IsUpper(@string[0]))
            {
                return @string;
            }

            // Invariant culture keeps the result the same in every locale, so "I" always lowers to
            // "i", even under Turkish culture.
            string camelCase = char.ToLower(@string[0], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (@string.Length > 1)
            {
                camelCase += @string.Substring(1);
            }

            return camelCase;
        }

        /// <summary>
        /// Extension method that removes diacritic marks from a string by decomposing it, dropping non-spacing marks
        /// and recomposing the remaining characters.
        /// </summary>
        /// <param name="string">The string to strip of diacritics.</param>
        /// <returns>String without diacritic marks.</returns>
        public static string RemoveDiacritics(this string @string)
        {
            // Blank input, including null, is returned unchanged.
            if (@string.IsNullOrWhiteSpace())
            {
                return @string;
            }

            var stringBuilder = new StringBuilder();
            string normalizedString = @string.Normalize(NormalizationForm.FormD);

            for (int i = 0; i < normalizedString.Length; i++)
            {
                char c = normalizedString[i];

                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }

            // Example: "é" decomposes to "e" plus a combining acute, the mark is dropped, and "e"
            // is left; Form C then recomposes what remains.
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }

        public static JToken ParseJson(this string @string)
        {
            // Malformed or empty text throws; unlike DecodeAsBase64, there is no blank check here.
            return JToken.Parse(@string);
        }
    }
}
