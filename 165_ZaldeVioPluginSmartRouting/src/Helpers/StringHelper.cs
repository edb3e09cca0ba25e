/*
 * Compares strings case-insensitively using invariant culture; two nulls are equal, and a single
 * null never matches.
 */
namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    using System;

    public static class StringHelper
    {
        public static bool CompareIgnoreCase(this string a, string b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            return a != null && a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
