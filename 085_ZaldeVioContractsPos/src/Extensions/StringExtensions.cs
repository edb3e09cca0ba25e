using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Pos.Extensions
{
    /// <summary>
    /// This class contains some commmons helper methods to aid on the string manipulation
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Holds one run of a repeated format character and the value characters gathered for it.
        /// </summary>
        private class DateTimeFormatPart
        {
            public string Format
            {
                get;
                set;
            }

            public string Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Two upper-case hex digits per byte, so a 16-byte MD5 hash becomes 32 characters.
        /// </summary>
        private const string HexadecimalFormat = "X2";

        /// <summary>
        /// This method converts any string value to its respective enumerated value
        /// </summary>
        /// <typeparam name="T">The enumerated type expected</typeparam>
        /// <param name="value">The string to evaluate</param>
        /// <param name="ignoreCase">If <i>true</i> case is ignored</param>
        /// <returns></returns>
        public static T ToEnum<T>(this string value, bool ignoreCase = true)
            where T : struct, IConvertible
        {
            //Validate if the generic value is in fact a enumerated type value
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be an enumerated type");

            // Null, empty or whitespace input returns the enum's zero value instead of throwing;
            // any other unknown name makes Enum.Parse throw.
            if (string.IsNullOrWhiteSpace(value))
                return default(T);

            // Try parse value to desired return type.
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }

        /// <summary>Apply a mask to a DateTime string</summary>
        /// <param name="value">The datetime string</param>
        /// <param name="format">The mask format. Like: HH:mm:ss </param>
        /// <param name="separators">In this method separators are applied by the mask, this argument defines which characters are separators</param>
        /// <returns>A masked datetime string</returns>
        public static string ApplyDateTimeMaskToType(this string value, string format, char[] separators = null)
        {
            // Null is treated as empty, which yields an all-zero mask, such as "00:00" for
            // "HH:mm".
            value = value ?? string.Empty;

            // Easy way out
            if (string.IsNullOrWhiteSpace(format))
                return value;

            if (separators == null)
            {
                separators = new char[0];
            }

            // Runs of equal format characters become one part: "HH:mm" gives HH, : and mm.
            // Separator parts start already full with their own characters.
            var formatChars = format.ToCharArray();
            var dateParts = new System.Collections.Generic.List<DateTimeFormatPart>();
            var lastFormatChar = ' ';
            foreach (var formatChar in formatChars)
            {
                // Only adjacent repeats merge, so "HHmmHH" gives three separate parts.
                if (formatChar != lastFormatChar)
                {
                    var part = new DateTimeFormatPart
                    {
                        Format = formatChar.ToString(),
                        Value = separators.Contains(formatChar) ? formatChar.ToString() : string.Empty
                    };
                    dateParts.Add(part);
                }
                else
                {
                    var lastPart = dateParts.Last();
                    lastPart.Format = lastPart.Format + formatChar.ToString();
                    lastPart.Value += separators.Contains(formatChar) ? formatChar.ToString() : string.Empty;
                }
                lastFormatChar = formatChar;
            }
            foreach (var valueChar in value.ToCharArray())
            {
                // Each value character goes into the first part that is not yet full; characters
                // beyond the mask's total length are dropped. "1230" with "HH:mm" gives "12:30".
                var part = dateParts.FirstOrDefault(dp => dp.Value.Length < dp.Format.Length);
                if (part != null)
                {
                    part.Value += valueChar.ToString();
                }
            }
            var result = string.Empty;
            // Short parts are left-padded with zeros: "123" with "HH:mm" gives "12:03".
            dateParts.Each(datePart => { result += datePart.Value.PadLeft(datePart.Format.Length, '0'); });

            return result;
        }

        /// <summary>
        /// Transform an string like "abcd" in its md5 hash: in this case e2fc714c4727ee9395f324cd2e7f331f
        /// </summary>
        /// <param name="text">The string to have the hash</param>
        /// <returns>The hash</returns>
        public static string ToMd5(this string text)
        {
            var md5 = MD5.Create();
            // Non-ASCII characters are encoded as '?' before hashing; a null text throws.
            var data = Encoding.ASCII.GetBytes(text);
            var hashedData = md5.ComputeHash(data);
            return ToHexadecimal(hashedData);
        }

        private static string ToHexadecimal(System.Collections.Generic.ICollection<byte> data)
        {
            var sBuilder = new StringBuilder(data.Count * 2);
            foreach (byte t in data)
            {
                sBuilder.Append(t.ToString(HexadecimalFormat));
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// Transform the camel case string in split string
        /// Ex:  FristKey to First Key
        /// </summary>
        /// <param name="source">The string to transform</param>
        /// <returns></returns>
        public static string SplitCamelCase(this string source)
        {
            // Splits before every upper-case letter except the first character: "FirstKey" gives
            // "First Key", "ABC" gives "A B C". A null source throws.
            return String.Join(" ", Regex.Split(source, @"(?<!^)(?=[A-Z])"));
        }
    }
}
