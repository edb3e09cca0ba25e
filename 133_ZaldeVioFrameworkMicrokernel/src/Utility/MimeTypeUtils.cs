using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.Win32;

namespace ZaldeVio.Framework.Microkernel.Utility
{
    public static class MimeTypeUtils
    {
        private const string ContentTypeKey = "Content Type";
        public const string UnknownMimeType = "application/unknown";

        /// <summary>
        /// The cache is keyed by extension without regard to case, so ".TXT" and ".txt" share one
        /// registry lookup.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Cache =
            new ConcurrentDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public static string GetMimeType(string fileName)
        {
            var fileExtension = SafelyGetFileExtension(fileName);
            // Unknown extensions are cached as UnknownMimeType, so the registry is read at most
            // once per extension for the life of the process.
            return Cache.GetOrAdd(fileExtension, (extension) => ReadMimeTypeFromRegistry(extension) ?? UnknownMimeType);
        }

        private static string ReadMimeTypeFromRegistry(string fileExtension)
        {
            try
            {
                // Looks up HKEY_CLASSES_ROOT\<extension>, whose "Content Type" value holds the
                // MIME type.
                var registryKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
                if (registryKey == null)
                    return null;
                var registryValue = registryKey.GetValue(ContentTypeKey);
                return registryValue == null ? null : registryValue.ToString();
            }
            catch (Exception)
            {
                // any thrown exceptions are error for us at this point
                return null;
            }
        }

        /// <summary>
        /// Null, an empty name, no extension or an invalid path all give an empty key, which is
        /// cached like any other.
        /// </summary>
        private static string SafelyGetFileExtension(string fileName)
        {
            // .NET throws exceptions for some paths
            try
            {
                // return empty string if extension could not be extracted
                return Path.GetExtension(fileName) ?? string.Empty;
            }
            catch (Exception)
            {
                // Ignore the exception and return an empty string which is the default value.
                return string.Empty;
            }
        }
    }
}
