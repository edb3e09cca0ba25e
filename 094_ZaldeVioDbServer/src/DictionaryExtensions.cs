/*
 * Converts an entry using the invariant culture, so "8080" read as int gives 8080; a missing key
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZaldeVio.DbServer
{
    public static class DictionaryExtensions
    {
        public static T Get<T, TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key)
        {
            return (T) Convert.ChangeType(source[key], typeof (T), CultureInfo.InvariantCulture);
        }
    }
}
