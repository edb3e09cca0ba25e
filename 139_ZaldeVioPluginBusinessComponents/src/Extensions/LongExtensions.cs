/*
 * Formats a long with the invariant culture, so the output does not depend on the current culture.
 */
using System.Globalization;

namespace ZaldeVio.Plugin.BusinessComponents.Extensions
{
    public static class LongExtensions
    {
        public static string ToInvariantString(this long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
