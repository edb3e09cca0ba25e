namespace ZaldeVio.Contracts.ProductionPrioritization.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper class with utility methods for comparing
    /// </summary>
    public class Comparer
    {
        /// <summary>
        /// Iterate through the lists comparing the elements
        /// </summary>
        /// <typeparam name="T">The type of the given lists</typeparam>
        /// <param name="list1">The first list</param>
        /// <param name="list2">The second list</param>
        /// <returns>TRUE if the list are equal, FALSE otherwise</returns>
        public static bool CompareLists<T>(List<T> list1, List<T> list2)
        {
            // If exactly one list is null, the result is false. If both are null, the lists count
            // as equal.
            if (list1 == null && list2 != null || list1 != null && list2 == null)
            {
                return false;
            }
            else
            {
                // SequenceEqual uses each element's Equals, so the element types' overrides decide
                // equality.
                return (list1 == null && list2 == null) || list1.SequenceEqual(list2);
            }
        }

        /// <summary>
        /// Compare two strings comparing the elements
        /// </summary>
        /// <param name="str1">The first string</param>
        /// <param name="str2">The second string</param>
        /// <returns>TRUE if the string are equal, FALSE otherwise</returns>
        public static bool CompareStrings(string str1, string str2)
        {
            if (str1 == null && str2 != null || str1 != null && str2 == null)
            {
                return false;
            }
            else
            {
                // Uses ordinal, case-sensitive string equality. This branch runs only when both
                // strings are null or both are non-null.
                return (str1 == null && str2 == null) || str1.Equals(str2);
            }
        }
    }
}
