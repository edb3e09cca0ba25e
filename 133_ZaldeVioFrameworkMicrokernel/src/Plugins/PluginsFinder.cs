/*
 * Finds plugin assemblies under a folder tree and describes each one as a PluginDescriptor.
 * FindPlugins returns nothing for a missing folder; otherwise GetDescriptors first asks a
 * per-folder cache, and on a null result or any cache error it scans the folder and all its
 * subdirectories in parallel, keeping those the product specification manager accepts. In each
 * directory, DLLs are tried in turn, each inside a temporary AppDomain where RemotePluginsFinder
 * reflects over the file. The scan result is then handed to the cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.ServiceContracts;

using ZaldeVio.Framework.Microkernel.ProductSpecification;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Exported to MEF as IPluginsFinder; the [Import] properties are set by composition, and an
    /// instance built with new keeps the constructor's defaults.
    /// </summary>
    [Export(typeof(IPluginsFinder))]
    public class PluginsFinder : IPluginsFinder
    {
        private const string DynamicLinkLibraryPattern = "*.dll";

        /// <summary>
        /// These defaults are used until MEF sets the imports;
        /// AlwaysValidProductSpecificationManager, for one, accepts every directory.
        /// </summary>
        public PluginsFinder()
        {
            Logger = EmptyLogger.Instance;
            Keychain = AlwaysAuthorizedKeychain.Instance;
            PluginDescriptorCacheFactory = EmptyPluginDescriptorCacheFactory.Instance;
            ProductSpecificationManager = AlwaysValidProductSpecificationManager.Instance;
        }
        /// <summary>
        /// Used as a sort key with OrderByDescending, so true sorts first, e.g.
        /// "zaldevio.plugin.Mail.dll" is tried before "Helper.dll"; the sort is stable, so file
        /// order is kept within each group.
        /// </summary>
        private static bool FollowsConvention(string filePath) {
            string name = Path.GetFileName(filePath);
            return name != null && name.StartsWith("ZaldeVio.Plugin", StringComparison.InvariantCultureIgnoreCase);
        }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IPluginDescriptorCacheFactory PluginDescriptorCacheFactory { get; set; }

        [Import]
        internal IKeychain Keychain { get; set; }

        [Import]
        internal IProductSpecificationManager ProductSpecificationManager { get; set; }

        public IEnumerable<PluginDescriptor> FindPlugins(string folder) {
            return !Directory.Exists(folder) ? Enumerable.Empty<PluginDescriptor>() : GetDescriptors(folder);
        }

        /// <summary>
        /// Loads the file in its own AppDomain so the assembly can be dropped again by unloading
        /// that domain; PrivateBinPath lets dependencies beside the plugin resolve. The finally
        /// unloads the domain even when loading throws, and the exception still reaches
        /// SafelyToPluginDescriptor.
        /// </summary>
        private PluginDescriptor ToPluginDescriptor(string file) {
            AppDomain domain = null;
            try {
                var setup = new AppDomainSetup {
                    PrivateBinPath = Path.GetDirectoryName(file),
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    LoaderOptimization = LoaderOptimization.MultiDomainHost
                };
                setup.SetConfigurationBytes(ApplicationConfiguration.DefaultConfigurationBytes);

                domain = AppDomain.CreateDomain("Discovery Domain", null, setup);

                var remoteFinder = typeof(RemotePluginsFinder);
                // RemotePluginsFinder derives from MarshalByRefObject, so Unwrap yields a proxy
                // and GetPluginDescriptor runs in the discovery domain; the Keychain is passed
                // across, and the descriptor returns by remoting.
                return ((RemotePluginsFinder) domain.CreateInstance(remoteFinder.Assembly.FullName, remoteFinder.FullName).Unwrap())
                    .GetPluginDescriptor(file, Keychain);
            } finally {
                if (domain != null) {
                    AppDomain.Unload(domain);
                }
            }
        }

        /// <summary>
        /// Turns a throw into a value so one bad DLL cannot stop the directory scan; a null
        /// descriptor becomes an entry holding neither a descriptor nor an exception.
        /// </summary>
        private PluginDescriptorOrException SafelyToPluginDescriptor(string file) {
            try {
                return ToPluginDescriptor(file);
            } catch (Exception exception) {
                return exception;
            }
        }

        /// <summary>
        /// Returns at most one descriptor per directory, and null when the directory has no DLLs.
        /// </summary>
        private PluginDescriptor GetDescriptorInDirectory(string folder) {
            string[] dllsInFolder = Directory.GetFiles(folder, DynamicLinkLibraryPattern, SearchOption.TopDirectoryOnly);

            if (!dllsInFolder.Any()) {
                return null;
            }

            // Convention-named DLLs come first, and the attempts are cut off by
            // TakeWhileIncludingFirstNonPassingEntry on whether an entry has a descriptor.
            PluginDescriptorOrException[] pluginDescriptorOrExceptions = dllsInFolder
                .OrderByDescending(FollowsConvention)
                .Select(SafelyToPluginDescriptor)
                .TakeWhileIncludingFirstNonPassingEntry(
                    descriptorOrException => !descriptorOrException.HasPluginDescriptor)
                .ToArray();

            // The array is non-empty here because at least one DLL exists; only its last entry is
            // checked for a descriptor.
            PluginDescriptorOrException valueNode = pluginDescriptorOrExceptions.Last();

            if(valueNode.HasPluginDescriptor) {
                return valueNode.PluginDescriptor;
            }

            // Only attempts that threw add text; a DLL with no plugin type yields neither
            // descriptor nor exception and adds nothing, so two failing loads give two exception
            // texts split by newlines.
            string exceptionChainString = pluginDescriptorOrExceptions.Where(descriptorOrException => descriptorOrException.HasException)
                .Select(descriptorOrException => descriptorOrException.Exception).Join(Environment.NewLine);

            string exceptionsString = string.IsNullOrWhiteSpace(exceptionChainString)
                ? "No exceptions were thrown during folder inspection."
                : "The following exceptions were thrown during folder inspection:\n{0}".Fmt(exceptionChainString);

            Logger.WriteDebug("Could not find a plugin in folder '{0}'. {1}".Fmt(folder, exceptionsString));
            return null;
        }

        /// <summary>
        /// A cached result is returned as is, so the product specification check below applies only
        /// to fresh scans.
        /// </summary>
        private IEnumerable<PluginDescriptor> GetDescriptors(string folder) {
            var cache = PluginDescriptorCacheFactory.Create(folder);
            try {
                IEnumerable<PluginDescriptor> descriptors = cache.Get();
                if(descriptors != null) {
                    return descriptors;
                }
            } catch {
            }

            // The root itself is appended to its recursive subdirectories, so a plugin sitting
            // directly in folder is found too. AsParallel without AsOrdered means the resulting
            // order is not tied to the directory order.
            PluginDescriptor[] pluginDescriptors = Directory.EnumerateDirectories(folder, "*", SearchOption.AllDirectories)
                .Append(folder)
                .AsParallel()
                .Where(path => ProductSpecificationManager.IsValidItemPath(new DirectoryInfo(path)))
                .Select(GetDescriptorInDirectory)
                .Where(descriptor => descriptor != null)
                .ToArray();

            // The fresh scan result is passed to cache.Set through Utils.IgnoreErrors and
            // returned.
            Utils.IgnoreErrors(cache.Set, pluginDescriptors);
            return pluginDescriptors;
        }

        /// <summary>
        /// Runs inside the discovery domain; everything it loads goes away when ToPluginDescriptor
        /// unloads that domain.
        /// </summary>
        private class RemotePluginsFinder : MarshalByRefObject {
            private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;

            private static readonly Type PluginType;

            /// <summary>
            /// PluginBase is fetched by LoadFrom from its own assembly location, so plugin types,
            /// also loaded with LoadFrom, are compared against that loaded copy.
            /// </summary>
            static RemotePluginsFinder() {
                var pluginType = typeof(PluginBase);
                PluginType = Assembly.LoadFrom(pluginType.Assembly.Location).GetType(pluginType.FullName);
            }

            /// <summary>
            /// Takes the first exported type passing ExtendsFromPlugin and returns null when there
            /// is none.
            /// </summary>
            public PluginDescriptor GetPluginDescriptor(string fileSystemPath, IKeychain keychain) {
                var fileInfo = new FileInfo(fileSystemPath);
                var assembly = Assembly.LoadFrom(fileInfo.FullName);

                Type pluginImplementationType = assembly.GetExportedTypes().FirstOrDefault(ExtendsFromPlugin);
                if(pluginImplementationType == null) {
                    return null;
                }

                AssemblyName assemblyName = assembly.GetName();
                // PrivateFolder is later made relative to this current directory.
                string basePath = System.IO.Directory.GetCurrentDirectory();

                // The plugin is instantiated only to read PerformanceCounterInstances; if
                // construction throws, the whole attempt fails and is logged by the caller.
                var pluginInstance = (IPlugin)Activator.CreateInstance(pluginImplementationType);

                //ASSUMPTION: "ZaldeVio" and "Plugin" are the first two in the sequence
                string[] fileSegments = fileInfo.Name.Split('.');

                // Directory is null only for a root path, in which case the current directory
                // stands in.
                DirectoryInfo directoryInfo = fileInfo.Directory ?? new DirectoryInfo(".");

                // Takes the segment before the extension, e.g. "ZaldeVio.Plugin.Mail.dll" gives
                // "Mail"; a name without a dot would make this index -1.
                string pluginShortName = fileSegments[fileSegments.Length - 2];
                string pluginDirectoryFullPath = directoryInfo.FullName;

                var pluginMetaDataAttributes = pluginImplementationType
                    .GetCustomAttributes(typeof(PluginMetaDataAttribute), true).OfType<PluginMetaDataAttribute>().ToList();

                // OrderBy(IsService) puts false first, so a derived contract such as an
                // IMailService extending IService wins over IService itself; IService is picked
                // only when nothing else extends it, and null when none does.
                Type serviceContract = pluginImplementationType.GetInterfaces()
                    .Where(ExtendsFromService)
                    .OrderBy(IsService)
                    .FirstOrDefault();

                // Every other DLL beside the plugin is loaded reflection-only; files that fail to
                // load, such as non-managed libraries, become null and are dropped.
                var referencedAssemblies = directoryInfo
                    .EnumerateFiles("*.dll", SearchOption.TopDirectoryOnly)
                    .Where(info => !String.Equals(info.FullName, fileInfo.FullName, StringComparison.InvariantCultureIgnoreCase))
                    .Select(ToAssemblyDescriptor).Where(descriptor => descriptor != null).ToArray();
                var authorizedReferencedAssemblies = referencedAssemblies.Where(keychain.IsAuthorized).ToArray();

                bool isAuthorized = keychain.IsAuthorized(assembly);

                return new PluginDescriptor {
                    ShortName = pluginShortName,
                    AssemblyFile = fileInfo.Name,
                    Version = assemblyName.Version,
                    ServiceContract = serviceContract,
                    AssemblyLocation = assembly.Location,
                    AssemblyFullName = assemblyName.Name,
                    PluginTypeFullName = pluginImplementationType.FullName,
                    MetaDataAttributes = pluginMetaDataAttributes,
                    ReferencedAssemblies = referencedAssemblies,
                    AuthorizedReferencedAssemblies = authorizedReferencedAssemblies,
                    Signature = assemblyName.GetPublicKeyToken().ToHexadecimalString(),
                    PerfCounters = pluginInstance.PerformanceCounterInstances.ToArray(),
                    PrivateFolder = Utils.MakeRelativePath(basePath, pluginDirectoryFullPath),
                    IsAuthorized = isAuthorized,
                };
            }

            private static bool ExtendsFromPlugin(Type type) {
                // Rejects PluginBase itself and abstract classes, so only a concrete type that can
                // be instantiated is chosen.
                return type != PluginType && !type.IsAbstract && PluginType.IsAssignableFrom(type);
            }

            private static bool ExtendsFromService(Type type) {
                return typeof (IService).IsAssignableFrom(type);
            }

            private static bool IsService(Type type) {
                return type == typeof(IService);
            }

            private static AssemblyDescriptor ToAssemblyDescriptor(FileInfo fileInfo) {
                try {
                    return (AssemblyDescriptor)Assembly.ReflectionOnlyLoadFrom(fileInfo.FullName);
                }catch {
                    return null;
                }
            }
        }

        /// <summary>
        /// One attempt's outcome: a descriptor, an exception, or neither when the attempt returned
        /// null.
        /// </summary>
        private class PluginDescriptorOrException {
            public Exception Exception { get; private set; }
            public PluginDescriptor PluginDescriptor { get; private set; }

            public bool HasException { get { return Exception != null; }}
            public bool HasPluginDescriptor { get { return PluginDescriptor != null; }}

            public static implicit operator PluginDescriptorOrException(PluginDescriptor pluginDescriptor) {
                return new PluginDescriptorOrException {PluginDescriptor = pluginDescriptor};
            }

            public static implicit operator PluginDescriptorOrException(Exception exception) {
                return new PluginDescriptorOrException {Exception = exception};
            }
        }
    }
}
