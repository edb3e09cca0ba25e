using System;
using System.Collections.Generic;

namespace SYROTO.Common.Extensions
{
    /// <summary>
    /// ForEach over any sequence, in order; the second form also hands on the item's index.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (var item in source)
                action(item, index++);
        }
    }
}
