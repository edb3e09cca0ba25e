/*
 * Reads a dictionary entry as text: the stored value's ToString when the key exists, otherwise the
 * default's ToString, or an empty string when the default is null.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.ORB.Extensions 
{
    public static class DictionaryExtension
    {
        public static string GetValueOrDefault<T, TD, TE>(this IDictionary<T, TD> dictionary, T key, TE defaultValue = default(TE)) 
        {
            TD value;
            var valueString = defaultValue == null ? string.Empty : defaultValue.ToString();
            return !dictionary.TryGetValue(key, out value) ? valueString : value.ToString();
        }
    }
}
