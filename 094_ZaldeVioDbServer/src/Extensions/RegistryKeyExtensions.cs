using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace ZaldeVio.DbServer.Extensions
{
    public static class RegistryKeyExtensions
    {
        /// <summary>
        /// Get a list of values contained in a registry key
        /// </summary>
        /// <param name="registryKey">RegistryKey to extract values from.</param>
        /// <returns>IEnumerable of KeyValuePairs containing registry key value names and their corresponding contents.</returns>
        public static IEnumerable<KeyValuePair<string, object>> GetValues(this RegistryKey registryKey)
        {
            // A null key, as OpenSubKey returns for a missing key, gives an empty sequence instead
            // of throwing.
            if (registryKey == null)
            {
                return Enumerable.Empty<KeyValuePair<string, object>>();
            }
            var valueNames = registryKey.GetValueNames();
            // Values are read lazily, at enumeration time, so the key must still be open when the
            // result is enumerated.
            var values = valueNames.Select(valueName => registryKey.GetValue(valueName));

            return valueNames.Zip(values, (s, o) => new KeyValuePair<string, object>(s, o));
        }
    }
}
