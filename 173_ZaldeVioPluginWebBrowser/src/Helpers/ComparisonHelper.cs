/*
 * String equality tests used when matching plugin and node names, where null, empty and
 * whitespace-only values all count as blank. Both comparisons ignore case under the current
 * culture.
 */
using System;

namespace ZaldeVio.Plugin.WebBrowser.Helpers
{
    public class ComparisonHelper
    {
        /// <summary>
        /// True when both values are blank or they are equal ignoring case; for example null and "
        /// " match, and "cam" and "CAM" match.
        /// </summary>
        public static bool CompareNullOrIgnoreCase(string pluginItem, string item)
        {
            return CompareNull(pluginItem, item) || CompareIgnoreCase(pluginItem, item);
        }

        /// <summary>
        /// Requires a real match: two blank values give false, and "cam" and "CAM" give true.
        /// </summary>
        public static bool CompareNotNullAndIgnoreCase(string pluginItem, string item)
        {
            return !CompareNull(pluginItem, item) && CompareIgnoreCase(pluginItem, item);
        }

        private static bool CompareIgnoreCase(string pluginItem, string item)
        {
            return string.Equals(pluginItem, item, StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool CompareNull(string pluginItem, string item)
        {
            return string.IsNullOrWhiteSpace(pluginItem) && string.IsNullOrWhiteSpace(item);
        }
    }
}
