using System.Collections.Generic;

namespace ZaldeVio.Framework
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under the key, or null when the key is missing.
        /// </summary>
        public static TValue GetOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : null;
        }
    }
}
