using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Lazily yields the source, then the new entry; the source is not enumerated until
        /// iteration.
        /// </summary>
        public static IEnumerable<T> With<T>(this IEnumerable<T> enumerable, T newEntry)
        {
            foreach (var entry in enumerable)
            {
                yield return entry;
            }

            yield return newEntry;
        }

        public static IEnumerable<T> With<T>(this IEnumerable<T> enumerable, params T[] newEntries)
        {
            foreach (var entry in enumerable)
            {
                yield return entry;
            }

            foreach (var newEntry in newEntries)
            {
                yield return newEntry;
            }
        }

        /// <summary>
        /// Removes every occurrence equal to entry, not just the first; the default comparer is
        /// used when none is given.
        /// </summary>
        public static IEnumerable<T> Without<T>(this IEnumerable<T> enumerable, T entry, IEqualityComparer<T> equalityComparer = null)
        {
            equalityComparer = equalityComparer ?? EqualityComparer<T>.Default;
            return enumerable.Where(value => !equalityComparer.Equals(value, entry));
        }
    }
}
