using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework
{
    /// <summary>
    /// String helpers shared by the framework, the microkernel and the plugins.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format as an extension: "{0}-{1}".Fmt(a, b).
        /// </summary>
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// The text in double quotes, as an HTTP entity tag needs it.
        /// </summary>
        public static string Quotify(this string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// The text between two lines of the given character as long as its longest line, so that
        /// it stands out in a log.
        /// </summary>
        public static string SurroundWith(this string value, char border)
        {
            int width = 0;
            foreach (var line in value.Split('\n'))
            {
                width = Math.Max(width, line.TrimEnd('\r').Length);
            }
            var borderLine = new string(border, width);
            return borderLine + Environment.NewLine + value + Environment.NewLine + borderLine;
        }

        /// <summary>
        /// string.Join as an extension, with the separator after the values.
        /// </summary>
        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        public static string Join<T>(this IEnumerable<T> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
