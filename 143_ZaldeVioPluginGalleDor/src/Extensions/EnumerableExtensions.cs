/*
 * Splits a sequence into consecutive batches that share one underlying enumerator.
 */
using System.Collections.Generic;

namespace ZaldeVio.Plugin.GalleDor.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Each inner batch pulls items from the same enumerator, so it must be read fully before
        /// moving on; otherwise the next batch starts at the next unread item.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int batchSize)
        {
            using (var enumerator = source.GetEnumerator())
                while (enumerator.MoveNext())
                    yield return YieldBatchElements(enumerator, batchSize - 1);
        }

        private static IEnumerable<T> YieldBatchElements<T>(IEnumerator<T> source, int batchSize)
        {
            yield return source.Current;
            for (var i = 0; i < batchSize && source.MoveNext(); i++)
                yield return source.Current;
        }
    }
}
