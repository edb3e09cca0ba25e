using Microsoft.Win32;

namespace ZaldeVio.DbServer.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Open a registry key from inside the hive LOCAL_MACHINE and return it in read-only mode.
        /// </summary>
        /// <param name="registryKeyName">The path of the key to open.</param>
        /// <returns>The registry key requested or null if the operation failed.</returns>
        public static RegistryKey OpenFromLocalMachine(this string registryKeyName)
        {
            // Returns null when the key does not exist; the key is opened read-only and the caller
            // must dispose it.
            return Registry.LocalMachine.OpenSubKey(registryKeyName);
        }
    }
}
