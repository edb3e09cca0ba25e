/*
 * Converts numeric strings, either seconds into TimeSpan text or an integer raised to a floor.
 */
using System;

namespace ZaldeVio.Extension.Np6Integrator.Multichannel.Extensions
{
    public static class StringExtensions
    {
        public static string ToTimeSpanStringFromSeconds(this string @string)
        {
            int result;
            if (!int.TryParse(@string, out result))
            {
                // Input that is not an integer, null included, gives null instead of throwing.
                return null;
            }

            return TimeSpan.FromSeconds(result).ToString();
        }

        public static string ToIntString(this string @string, int minimumOrDefault)
        {
            int result;
            // Input below the minimum, or not parsable, gives the minimum; for example, "3" with 5
            // gives "5".
            return (int.TryParse(@string, out result) ? Math.Max(result, minimumOrDefault) : minimumOrDefault).ToString();
        }
    }
}
