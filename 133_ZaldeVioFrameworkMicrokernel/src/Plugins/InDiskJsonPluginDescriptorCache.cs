/*
 * Stores plugin descriptor lists as JSON in one file per plugin-folder state, under the output
 * folder. The file name is an MD5 digest computed from the DLLs in the folder and from this
 * assembly's version. The digest is computed once per instance, on the first Get or Set, and then
 * reused. Adding, removing or rewriting a DLL, or changing the assembly version, produces a
 * different file name, so Get finds no file and returns null. Set creates the directory if needed
 * and overwrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Newtonsoft.Json;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Utility.Json;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Implements a plugin descriptor in disk cache that uses json serialization.
    /// </summary>
    public class InDiskJsonPluginDescriptorCache : IPluginDescriptorCache
    {
        /// <summary>
        /// Relative path that is joined under the OutputFolder system property; the folder digest
        /// becomes the file name inside it.
        /// </summary>
        private const string CachePath = "cache/plugin-descriptors";

        private readonly string _folder;
        private readonly ISystemProperties _systemProperties;
        /// <summary>
        /// Keeps the first digest for the life of this instance, so DLL changes made after the
        /// first Get or Set are not seen by it.
        /// </summary>
        private readonly Lazy<string> _lazyFolderHash;

        /// <summary>
        /// Creates a new cache for the specified folder and system properties.
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="systemProperties">System properties.</param>
        public InDiskJsonPluginDescriptorCache(string folder, ISystemProperties systemProperties)
        {
            _folder = folder;
            _systemProperties = systemProperties;
            _lazyFolderHash = new Lazy<string>(GetFolderHash);
        }

        /// <summary>
        /// Gets the plugin descriptors folder.
        /// </summary>
        public string Folder => _folder;

        /// <summary>
        /// Gets the system properties.
        /// </summary>
        public ISystemProperties SystemProperties => _systemProperties;

        /// <summary>
        /// A new serializer is built on each access. TypeNameHandling.All writes .NET type names
        /// into the JSON, so descriptors and the values they hold come back as the same runtime
        /// types.
        /// </summary>
        private static JsonSerializer JsonSerializer => JsonSerializer.Create(new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            Converters =
            {
                new CultureInfoConverter()
            }
        });

        private string FolderHash => _lazyFolderHash.Value;

        private string CacheFilePath
        {
            // Result is the output folder, then "cache/plugin-descriptors", then the digest
            // string; reading FolderHash here is what triggers the folder scan on first use.
            get { return Path.Combine(SystemProperties.Get<string>(DefaultSystemProperties.OutputFolder), CachePath, FolderHash); }
        }

        /// <summary>
        /// Gets the cached plugin descriptors.
        /// </summary>
        public IEnumerable<PluginDescriptor> Get()
        {
            string filePath = CacheFilePath;
            // No file for this digest means nothing is cached for the current folder state; null,
            // not an empty sequence, is what tells the caller to rebuild.
            if (!File.Exists(filePath))
            {
                return null;
            }

            // FileShare.Read lets several readers open the file at once; SequentialScan suits the
            // single forward pass of the JSON reader.
            using (Stream stream = OpenRead(filePath))
            using (var textReader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(textReader))
            {
                // Deserialization runs before the readers are disposed; a malformed file throws
                // from here, since nothing in this method catches it.
                return JsonSerializer.Deserialize<IEnumerable<PluginDescriptor>>(jsonReader);
            }
        }

        /// <summary>
        /// Caches the plugin descriptors.
        /// </summary>
        public void Set(IEnumerable<PluginDescriptor> pluginDescriptors)
        {
            string filePath = CacheFilePath;
            string directoryName = Path.GetDirectoryName(filePath);
            // Path.GetDirectoryName returns null for a root path, so the null test keeps
            // CreateDirectory from getting null.
            if (directoryName != null && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            // File.CreateText truncates an existing file, so each Set replaces the whole previous
            // list.
            using (StreamWriter writer = File.CreateText(filePath))
            {
                JsonSerializer.Serialize(writer, pluginDescriptors);
            }
        }

        private static Stream OpenRead(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.SequentialScan);
        }

        /// <summary>
        /// Writes the version's four parts, then each DLL's length, full path and UTC write time
        /// into one buffer and hashes it. Ordering by path keeps the digest stable whatever order
        /// the directory enumeration returns.
        /// </summary>
        private static string GetFolderHash(string folder, Version version)
        {
            IEnumerable<FileInfo> files = Directory.EnumerateFiles(folder, "*.dll", SearchOption.AllDirectories)
                .OrderBy(path => path)
                .Select(path => new FileInfo(path));
            using (MD5 md5 = MD5.Create())
            using (var memoryStream = new MemoryStream(10 * 1024))
            using (var bw = new BinaryWriter(memoryStream))
            {
                bw.Write(version.Major);
                bw.Write(version.Minor);
                bw.Write(version.Build);
                bw.Write(version.Revision);
                foreach (FileInfo file in files)
                {
                    bw.Write(file.Length);
                    bw.Write(file.FullName);
                    bw.Write(file.LastWriteTimeUtc.ToBinary());
                }
                // BinaryWriter leaves the position at the end; without rewinding, ComputeHash
                // would read zero bytes.
                memoryStream.Position = 0;
                return md5.ComputeHash(memoryStream).ToHexadecimalString();
            }
        }

        private string GetFolderHash()
        {
            // The version comes from the assembly that holds this class, so deploying a new build
            // of it invalidates every earlier cache file.
            return GetFolderHash(Folder, typeof(InDiskJsonPluginDescriptorCache).Assembly.GetName().Version);
        }
    }
}
