/*
 * Lazily flattens tree-shaped sequences depth first, optionally pairing each node with a parent.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace ZaldeVio.Plugin.IdentifiedSalesUploader
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Recursive pre-order walk that yields each parent before its descendants. For example, A
        /// with child B, whose child is C, gives A, B, C. childrenSelector must return a sequence,
        /// not null, for every node.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(
            this IEnumerable<T> source,
            Func<T, IEnumerable<T>> childrenSelector)
        {
            foreach (var parent in source)
            {
                yield return parent;

                foreach (var child in Flatten(childrenSelector(parent), childrenSelector))
                    yield return child;
            }
        }

        /// <summary>
        /// Top-level items are paired with the given parent, but every deeper descendant is paired
        /// with its top-level ancestor. So A→B→C gives (parent, A), (A, B), (A, C).
        /// </summary>
        public static IEnumerable<ItemWithParent<T>> FlattenWithParent<T>(
            this IEnumerable<T> source,
            Func<T, IEnumerable<T>> childrenSelector,
            T parent)
        {
            foreach (var item in source)
            {
                yield return new ItemWithParent<T>() { Parent = parent, Item = item };

                foreach (var child in Flatten(childrenSelector(item), childrenSelector))
                    yield return new ItemWithParent<T>() { Parent = item, Item = child };
            }
        }
    }

    public class ItemWithParent<T>
    {
        public T Item  { get; set; }
        public T Parent { get; set; }
    }
}
