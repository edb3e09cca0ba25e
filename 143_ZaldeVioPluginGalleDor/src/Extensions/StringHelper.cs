/*
 * Compares strings without regard to case, treating null and empty as equal.
 */
using System;

namespace ZaldeVio.Plugin.GalleDor.Extensions
{
    public static class StringHelper
    {
        public static bool CompareIgnoreCase(this string s1, string s2)
        {
            // Null and "" count as the same, so "" against null is true.
            if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2))
                return true;
            if (s1 == null || s2 == null)
                return false;
            // Uses invariant-culture case folding, so the result does not depend on the machine's
            // locale.
            return s1.Equals(s2, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
