/*
 * Finds static files for a plugin's web host and computes their cache tags. When the DevWebHost
 * system property is true, files are looked up first on disk, in a resources folder next to the
 * plugin assembly or two levels up, with the last write time as tag. Otherwise, or when no file is
 * found there, embedded resources are searched in the plugin assembly and then in the registered
 * assemblies, tagged by an MD5 hash cached per name. SystemProperties and
 * RegisteredStaticResources must be set before the first lookup.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.WebHost
{
    [Export(typeof(IResourceLocator))]
    internal class ResourceLocator : IResourceLocator
    {
        private const string ResourcesFolderName = "resources";
        private const string ServeFromDiskSystemProperty = "DevWebHost";
        private const string LocalResourcesFolderPath = @"./" + ResourcesFolderName;
        private const string DevelopmentResourcesFolderPath = @"../../" + ResourcesFolderName;
        private readonly string _localResourcesPath;
        private readonly string _developmentResourcesPath;
        private readonly Assembly _pluginAssembly;
        private readonly Lazy<bool> _servingFromDisk;
        /// <summary>
        /// Embedded-resource tags keyed by requested name; a null tag for a missing resource is
        /// stored as well.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _etags = new ConcurrentDictionary<string, string>();

        public ResourceLocator()
        {
            var pluginAssembly = PluginStaticData.Get<IPlugin>(PluginStaticData.PluginInstance).GetType().Assembly;
            var pluginDirectory = GetAssemblyDirectory(pluginAssembly);

            _pluginAssembly = pluginAssembly;
            _localResourcesPath = Path.Combine(pluginDirectory, LocalResourcesFolderPath);
            _developmentResourcesPath = Path.Combine(pluginDirectory, DevelopmentResourcesFolderPath);

            // Lazy because SystemProperties is assigned after construction by the object
            // initializer; reading it here would find it null.
            _servingFromDisk = new Lazy<bool>(() => SystemProperties.Get(ServeFromDiskSystemProperty, false));
        }

        public ISystemProperties SystemProperties { get; set; }

        public IRegisteredStaticResources RegisteredStaticResources { get; set; }

        private bool ServingFromDisk
        {
            get
            {
                return _servingFromDisk.Value;
            }
        }

        public string GetTag(string name)
        {
            // The disk tag wins; if disk mode is off or the file is absent, the embedded tag is
            // used instead.
            return TagFromDisk(name) ?? _etags.GetOrAdd(name, TagFromEmbeddedResources);
        }

        public Stream GetResource(string name)
        {
            return StreamFromDisk(name) ?? StreamFromEmbeddedResources(name);
        }

        private static string GetAssemblyDirectory(Assembly assembly)
        {
            // CodeBase is a file URI, so its path is unescaped; for example, %20 becomes a space.
            var path = new UriBuilder(assembly.CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(path.Path));
        }

        private static string ToAssemblyPath(string name)
        {
            // Maps a folder path to manifest naming, so css/sub-dir becomes css.sub_dir. Only the
            // folder part goes through this; the file name keeps its hyphens.
            return new StringBuilder(name).
                Replace('\\', '.').
                Replace('/', '.').
                Replace('-', '_').
                ToString();
        }

        private static Stream StreamFromEmbeddedResources(Assembly assembly, string name)
        {
            // Builds AssemblyName.resources.folder.file and drops blank parts. For example,
            // assembly My.Plugin and css/site.css give My.Plugin.resources.css.site.css, while
            // index.html with no folder gives My.Plugin.resources.index.html.
            var resourcePath = new[]
                               {
                                   assembly.GetName().Name,
                                   ResourcesFolderName,
                                   ToAssemblyPath(Path.GetDirectoryName(name)),
                                   Path.GetFileName(name)
                               }.
                Where(part => !string.IsNullOrWhiteSpace(part));
            return assembly.GetManifestResourceStream(string.Join(".", resourcePath));
        }

        private Stream StreamFromEmbeddedResources(string name)
        {
            // The plugin's own assembly is searched first, then the registered assemblies in
            // registration order.
            return StreamFromEmbeddedResources(_pluginAssembly, name) ??
                   RegisteredStaticResources.Assemblies.Select(assembly => StreamFromEmbeddedResources(assembly, name)).
                       FirstOrDefault(s => s != null);
        }

        private string TagFromEmbeddedResources(string name)
        {
            using (var stream = StreamFromEmbeddedResources(name))
            {
                if (stream == null)
                {
                    return null;
                }

                // The stream is disposed after hashing; GetResource opens a new one for the
                // response.
                using (var md5 = MD5.Create())
                {
                    return md5.ComputeHash(stream).ToHexadecimalString();
                }
            }
        }

        private string ToDiskPath(string name)
        {
            // Uses the local folder when it exists, otherwise the development one.
            var root = Path.GetFullPath(Directory.Exists(_localResourcesPath) ? _localResourcesPath : _developmentResourcesPath);
            var path = Path.GetFullPath(Path.Combine(root, name));
            // Comparing against root plus a trailing separator keeps the result inside root. With
            // root C:\p\resources, ../x.txt resolves to C:\p\x.txt and fails the check, as does a
            // sibling folder such as resources2; both give null.
            var prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            return path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path : null;
        }

        private Stream StreamFromDisk(string name)
        {
            if (!ServingFromDisk)
            {
                return null;
            }

            var path = ToDiskPath(name);
            // The caller owns the returned stream.
            return path != null && File.Exists(path) ? File.OpenRead(path) : null;
        }

        private string TagFromDisk(string name)
        {
            if (!ServingFromDisk)
            {
                return null;
            }

            var path = ToDiskPath(name);
            if (path == null)
            {
                return null;
            }

            var info = new FileInfo(path);
            // The tag is the UTC write time in file-time ticks, so it changes whenever the file is
            // rewritten.
            return info.Exists ? info.LastWriteTimeUtc.ToFileTimeUtc().ToString() : null;
        }
    }
}
