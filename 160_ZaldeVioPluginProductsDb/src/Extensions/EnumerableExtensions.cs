/*
 * Provides general sequence helpers: treating a null sequence as empty, building arrays, stacks,
 * hash sets and dictionaries, and finding the first of several keys that a dictionary holds.
 * ToArray with a capacity hint hands the source to the private Buffer struct, which collects the
 * items into an array, and then asks the buffer for an exactly sized result. ToDictionary lets the
 * caller choose whether a repeated key is an error or replaces the earlier value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    static class EnumerableExtensions
    {
        public static IEnumerable<T> NullAsEmpty<T>(this IEnumerable<T> enumerable) => enumerable ?? Enumerable.Empty<T>();

        /// <summary>
        /// Collects the items of a sequence into an array that may be longer than the item count,
        /// remembering how many slots are filled.
        /// </summary>
        struct Buffer<T>
        {
            private readonly T[] _items;
            private readonly int _count;

            public Buffer(IEnumerable<T> source, int capacity)
            {
                int count = 0;
                T[] array = null;

                // A collection reports its count up front, so it is copied once into an exactly
                // sized array and ToArray can return that array without another copy.
                if (source is ICollection<T> collection)
                {
                    count = collection.Count;

                    if (count > 0)
                    {
                        array = new T[count];
                        collection.CopyTo(array, 0);
                    }
                }
                else
                {
                    foreach (T item in source)
                    {
                        if (array == null)
                        {
                            // Starts at the capacity hint, or at 4 for any hint below 4, including
                            // zero and negative values.
                            array = new T[capacity >= 4 ? capacity : 4];
                        }
                        else if (array.Length == count)
                        {
                            // Doubles when full. With a hint of 0 and five items, the array holds
                            // 4 until the fifth item grows it to 8, and ToArray later trims it to
                            // 5. The checked multiplication throws OverflowException rather than
                            // wrapping around to a negative size.
                            T[] destinationArray = new T[checked(count * 2)];
                            Array.Copy(array, 0, destinationArray, 0, count);
                            array = destinationArray;
                        }

                        array[count] = item;
                        count++;
                    }
                }

                _items = array;
                _count = count;
            }

            public T[] ToArray()
            {
                // With no items, _items is still null, so a new empty array is returned instead of
                // touching it.
                if (_count == 0)
                {
                    return new T[0];
                }

                if (_items.Length == _count)
                {
                    return _items;
                }

                var array = new T[_count];
                Array.Copy(_items, 0, array, 0, _count);
                return array;
            }
        }

        public static T[] ToArray<T>(this IEnumerable<T> enumerable, int capacity)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException(nameof(enumerable));
            }

            var buffer = new Buffer<T>(enumerable, capacity);

            return buffer.ToArray();
        }

        /// <summary>
        /// The stack pushes the items in enumeration order, so the last item ends up on top.
        /// </summary>
        public static Stack<T> ToStack<T>(this IEnumerable<T> enumerable) => new Stack<T>(enumerable);

        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> enumerable, IEqualityComparer<T> comparer = null) =>
            new HashSet<T>(enumerable, comparer);

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue, TSource>(
            this IEnumerable<TSource> enumerable,
            Func<TSource, TKey> keySelector,
            Func<TSource, TValue> valueSelector,
            int capacity,
            IEqualityComparer<TKey> comparer = default,
            bool @override = default)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException(nameof(enumerable));
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException(nameof(keySelector));
            }

            if (valueSelector == null)
            {
                throw new ArgumentNullException(nameof(valueSelector));
            }

            var dictionary = new Dictionary<TKey, TValue>(capacity, comparer);

            // With @override set, a later item with the same key replaces the earlier value.
            // Otherwise Add throws ArgumentException on the first repeated key.
            if (@override)
            {
                foreach (var item in enumerable)
                {
                    dictionary[keySelector(item)] = valueSelector(item);
                }
            }
            else
            {
                foreach (var item in enumerable)
                {
                    dictionary.Add(keySelector(item), valueSelector(item));
                }
            }

            return dictionary;
        }

        public static TValue FirstOrDefault<TKey, TValue>(this IEnumerable<TKey> enumerable, IDictionary<TKey, TValue> dictionary)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException(nameof(enumerable));
            }

            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            // Keys are tried in enumeration order. The value for the first key the dictionary
            // holds is returned, and default(TValue) is returned when none is found, which cannot
            // be told apart from a stored default value.
            foreach (var key in enumerable)
            {
                if (dictionary.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            return default;
        }
    }
}
