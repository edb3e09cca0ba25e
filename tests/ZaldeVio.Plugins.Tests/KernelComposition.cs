using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.IO;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Drivers;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Plugins.Tests
{
    /// <summary>
    /// The kernel as 018's Main creates it (ZaldeVioMicrokernel.CreateNew(container)) from the given kernel assemblies, with
    /// one difference: the PluginsFinder is not composed, so it keeps its own default keychain (AlwaysAuthorizedKeychain)
    /// and no signed keys file is needed, and so does the DriverFinder; the Keychain itself stays in force for the program.
    /// Used by PluginKernel in the test process and by tests/PluginHost in a copy of 018's output.
    /// </summary>
    internal static class KernelComposition
    {
        public static ZaldeVioMicrokernel CreateKernel(ComposablePartCatalog kernelAssemblies)
        {
            var catalog = new FilteredCatalog(kernelAssemblies, part => ReflectionModelServices.GetPartType(part).Value != typeof(PluginsFinder));
            var container = new CompositionContainer(catalog, true);
            container.ComposeExportedValue<IPluginsFinder>(new RetryingPluginsFinder());
            var microkernel = ZaldeVioMicrokernel.CreateNew(container);
            ((DriverFinder)container.GetExportedValue<IDriverFinder>()).Keychain = AlwaysAuthorizedKeychain.Instance;
            return microkernel;
        }

        /// <summary>
        /// The PluginsFinder, asked again (at most three times more) while it finds fewer plugins than the folder has
        /// plugin folders: under Mono 6.8 its discovery AppDomain now and then fails to load a plugin that loads at the
        /// next try ("Invalid Image", "Recursive type definition detected", a path not found), and the kernel then
        /// runs without it.
        /// </summary>
        private sealed class RetryingPluginsFinder : IPluginsFinder
        {
            private readonly PluginsFinder _finder = new PluginsFinder();

            public IEnumerable<PluginDescriptor> FindPlugins(string folder)
            {
                var expected = Directory.Exists(folder) ? Directory.GetDirectories(folder).Length : 0;
                var found = _finder.FindPlugins(folder).ToList();
                for (var i = 0; i < 3 && found.Count < expected; i++) found = _finder.FindPlugins(folder).ToList();
                return found;
            }
        }
    }
}
