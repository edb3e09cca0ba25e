using System;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The part of the text before the first occurrence of value, e.g. "/x/api/y" cut at "api"
        /// gives "/x/"; the whole text when value does not occur.
        /// </summary>
        public static string Substring(this string text, string value, StringComparison comparisonType)
        {
            var index = text.IndexOf(value, comparisonType);
            return index < 0 ? text : text.Substring(0, index);
        }
    }
}
