using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Drivers;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Plugins.Tests;

namespace PluginHost
{
    /// <summary>
    /// 018's Main (ZaldeVioMicrokernel.CreateNew(container).Run(args), with the catalog of the ZaldeVio.*.dll beside it),
    /// composed as PluginKernel composes the kernel in the test process: the PluginsFinder keeps its own default keychain,
    /// and so does the DriverFinder. Copied into a copy of 018's output, it runs the plugins from 018's own layout.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var catalog = new FilteredCatalog(new DirectoryCatalog(".", "ZaldeVio.*.dll"),
                part => ReflectionModelServices.GetPartType(part).Value != typeof(PluginsFinder));
            var container = new CompositionContainer(catalog, true);
            container.ComposeExportedValue<IPluginsFinder>(new RetryingPluginsFinder());
            var microkernel = ZaldeVioMicrokernel.CreateNew(container);
            ((DriverFinder)container.GetExportedValue<IDriverFinder>()).Keychain = AlwaysAuthorizedKeychain.Instance;
            return microkernel.Run(args);
        }
    }
}
