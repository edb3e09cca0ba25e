/*
 * Small LINQ-style helpers: joining items into one string, and a TakeWhile variant that also
 * yields the first item failing the predicate.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Multichannel.Extensions
{
    public static class EnumerableExtensions
    {
        public static string Join<T>(this IEnumerable<T> source, string separator)
        {
            // Each item is converted with ToString, and null items become empty strings.
            return string.Join(separator, source);
        }

        /// <summary>
        /// For [1,2,5,3] with x &lt; 3, this yields 1, 2, 5 and then stops; if every item passes,
        /// the whole sequence is returned.
        /// </summary>
        public static IEnumerable<T> TakeWhileIncludingFirstNonPassingEntry<T>(this IEnumerable<T> source,
            Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    yield return item;
                }
                else
                {
                    yield return item;
                    break;
                }
            }
        }
    }
}
