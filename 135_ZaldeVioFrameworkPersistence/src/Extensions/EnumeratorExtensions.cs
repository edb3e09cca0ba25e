/*
 * Reads an IEnumerator lazily, either as a plain sequence or as consecutive batches that share the
 * one enumerator, so each batch must be fully read before the next is requested.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class EnumeratorExtensions
    {
        public static IEnumerable<IEnumerable<T>> InBatchesOf<T>(this IEnumerator<T> enumerator, int batchSize)
        {
            while (enumerator.MoveNext())
            {
                // One is subtracted because the element MoveNext just reached is yielded first:
                // batchSize 1024 gives Current plus up to 1023 more.
                yield return enumerator.YieldBatchElements(batchSize - 1);
            }
        }

        private static IEnumerable<T> YieldBatchElements<T>(this IEnumerator<T> enumerator, int batchSize)
        {
            yield return enumerator.Current;
            for (int i = 0; i < batchSize && enumerator.MoveNext(); i++)
            {
                yield return enumerator.Current;
            }
        }

        public static IEnumerable<T> AsEnumerable<T>(this IEnumerator<T> enumerator)
        {
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }
    }
}
