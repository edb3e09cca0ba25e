/*
 * Reads a dictionary value converted to another type and falls back to a caller-supplied default.
 */
using System.Collections.Generic;

namespace ZaldeVio.Extension.Multichannel.ThirdPartyOffersProvider.Extensions
{
    public static class DictionaryExtensions
    {
        public static T Get<TKey, TValue, T>(this IDictionary<TKey, TValue> dictionary, TKey key, T @default)
        {
            TValue valueOfCurrentType;
            // A missing key and a value equal to TValue's default (null or 0) both return
            // @default.
            if (!dictionary.TryGetValue(key, out valueOfCurrentType) || Equals(valueOfCurrentType, default(TValue)))
            {
                return @default;
            }

            try
            {
                // Uses T's TypeDescriptor converter, e.g. string "42" to int 42; any conversion
                // failure returns @default instead of throwing.
                return (T) System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(valueOfCurrentType);
            }
            catch 
            {
                return @default;
            }
        }
}
}
