/*
 * Returns the value stored under a key or, when the key is absent, creates one with the factory,
 * stores it under that key and returns it.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.ProductsDb.Extensions
{
    internal static class DictionaryExtensions
    {
        public static TValue GetOrCreateValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> factory)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            TValue value;

            // The created value is added to the dictionary before it is returned.
            if (!dictionary.TryGetValue(key, out value))
            {
                value = factory();
                dictionary[key] = value;
            }

            return value;
        }
    }
}
