using System.Collections.Generic;
using System.ComponentModel;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Extensions
{
    /// <summary>
    /// Typed lookups over string dictionaries.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets the specified value converted to the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the value to convert to.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key to lookup in the dictionary.</param>
        /// <param name="default">The default value for a missing or unconvertible value.</param>
        public static T Get<T>(this IDictionary<string, string> dictionary,
                               string key,
                               T @default = default)
        {
            // Returns the default when the key is missing, or when the type converter throws on
            // the stored value, such as "abc" read as int.
            string value;

            if (!dictionary.TryGetValue(key, out value))
            {
                return @default;
            }

            // A null value may convert to null or throw, depending on the converter for T.
            var converter = TypeDescriptor.GetConverter(typeof(T));

            try
            {
                return (T)converter.ConvertFrom(value);
            }
            catch
            {
                return @default;
            }
        }
    }
}
