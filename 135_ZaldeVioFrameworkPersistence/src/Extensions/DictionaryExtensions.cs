/*
 * Dictionary helpers that compute a value from the key, and from the current value when the key
 * exists, then store it. AddOrUpdate always writes and returns the stored value. UpdateIfPresent
 * writes only when the key is found.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary,
            TKey key,
            System.Func<TKey, TValue> addValueFactory,
            System.Func<TKey, TValue, TValue> updateValueFactory)
        {
            TValue currentValue;

            // Exactly one factory runs per call, and it runs before the write, so an exception in
            // it leaves the dictionary unchanged.
            if (!dictionary.TryGetValue(key, out currentValue))
            {
                TValue addedValue;
                dictionary[key] = addedValue = addValueFactory(key);

                return addedValue;
            }

            TValue updatedValue;
            dictionary[key] = updatedValue = updateValueFactory(key, currentValue);
            return updatedValue;
        }

        public static void UpdateIfPresent<TKey, TValue>(this Dictionary<TKey, TValue> dictionary,
            TKey key,
            System.Func<TKey, TValue, TValue> updateValueFactory)
        {
            TValue currentValue;

            if (dictionary.TryGetValue(key, out currentValue))
                dictionary[key] = updateValueFactory(key, currentValue);
        }
    }
}
