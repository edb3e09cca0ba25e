/*
 * Parses comma-separated text into lists of longs, XML elements or strings, or parses a single
 * nullable boolean. Null, empty text and the literal "null" in any case count as no value. For
 * these, the list overloads return an empty list and the boolean overload returns null, and each
 * reports success. The list overloads catch parse errors and return false with a null result.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.BusinessComponents.Extensions
{
    public static class StringExtensions
    {
        public static bool TryConvertTo(this string @string, out IEnumerable<long> result)
        {
            try
            {
                if (IsNullOrEmptyOrStringNull(@string))
                {
                    result = new List<long>();
                    return true;
                }

                var arr = @string.Split(',');
                // ToList forces every piece to be parsed inside the try, so errors are caught
                // here. For example, "1,2,3" gives [1,2,3], while "1,,2" throws on the empty piece
                // and returns false.
                result = arr.Select(long.Parse).ToList();
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        public static bool TryConvertTo(this string @string, out IEnumerable<XElement> result)
        {
            try
            {
                if (IsNullOrEmptyOrStringNull(@string))
                {
                    result = new List<XElement>();
                    return true;
                }

                var arr = @string.Split(',');
                // Each comma-separated piece must be a complete XML element on its own, so an
                // element whose text contains a comma cannot be parsed.
                result = arr.Select(XElement.Parse).ToList();
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        public static bool TryConvertTo(this string @string, out IEnumerable<string> result)
        {
            try
            {
                if (IsNullOrEmptyOrStringNull(@string))
                {
                    result = new List<string>();
                    return true;
                }

                // Pieces are kept as they are, including empty ones and surrounding spaces, so
                // "a,,b" gives three items.
                result = @string.Split(',').ToList();
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        public static bool TryConvertTo(this string @string, out bool? result)
        {
            if (IsNullOrEmptyOrStringNull(@string))
            {
                result = null;
                return true;
            }

            bool convertedBool;
            // bool.TryParse ignores case, so "TRUE" works. Text such as "1" or "yes" returns false
            // with a null result.
            if (bool.TryParse(@string, out convertedBool))
            {
                result = convertedBool;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// True for null, "" or "null" in any letter case.
        /// </summary>
        private static bool IsNullOrEmptyOrStringNull(string @string)
        {
            return string.IsNullOrEmpty(@string) || string.Compare(@string, "null", StringComparison.InvariantCultureIgnoreCase) == 0;
        }
    }
}
