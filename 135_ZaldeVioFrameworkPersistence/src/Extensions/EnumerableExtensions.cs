using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Lazily yields the source and runs the action, with the entry just yielded, before each
        /// following entry is read; nothing runs after the last one.
        /// </summary>
        public static IEnumerable<T> Intercalate<T>(this IEnumerable<T> enumerable, System.Action<T> action)
        {
            using (var enumerator = enumerable.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    yield break;
                }

                yield return enumerator.Current;
                while (true)
                {
                    action(enumerator.Current);
                    if (!enumerator.MoveNext())
                    {
                        yield break;
                    }

                    yield return enumerator.Current;
                }
            }
        }

        /// <summary>
        /// Lazily yields the source, but throws the exception made from the first entry that
        /// matches the predicate instead of yielding it.
        /// </summary>
        public static IEnumerable<T> ThrowWhen<T>(this IEnumerable<T> enumerable, System.Func<T, bool> predicate, System.Func<T, System.Exception> exceptionFactory)
        {
            foreach (var entry in enumerable)
            {
                if (predicate(entry))
                {
                    throw exceptionFactory(entry);
                }

                yield return entry;
            }
        }

        /// <summary>
        /// The last count entries of the source, in order.
        /// </summary>
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> enumerable, int count)
        {
            var last = new Queue<T>();
            foreach (var entry in enumerable)
            {
                if (last.Count == count)
                {
                    last.Dequeue();
                }

                last.Enqueue(entry);
            }

            return last;
        }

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
