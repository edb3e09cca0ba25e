using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework
{
    /// <summary>
    /// Sequence helpers shared by the framework, the microkernel and the plugins.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void Each<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The sequence itself when it already is a list, otherwise a new list of its items.
        /// </summary>
        public static IList<T> AsList<T>(this IEnumerable<T> source)
        {
            return source as IList<T> ?? source.ToList();
        }

        /// <summary>
        /// An empty sequence in place of null.
        /// </summary>
        public static IEnumerable<T> NullAsEmpty<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// The first item of each key, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
        {
            var seen = new HashSet<TKey>(comparer ?? EqualityComparer<TKey>.Default);
            return source.Where(item => seen.Add(keySelector(item)));
        }

        /// <summary>
        /// Like TakeWhile, but also yields the first item that fails the predicate, then stops.
        /// </summary>
        public static IEnumerable<T> TakeWhileIncludingFirstNonPassingEntry<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                yield return item;
                if (!predicate(item))
                {
                    yield break;
                }
            }
        }
    }
}
