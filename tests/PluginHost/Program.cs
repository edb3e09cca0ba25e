using System.ComponentModel.Composition.Hosting;
using ZaldeVio.Plugins.Tests;

namespace PluginHost
{
    /// <summary>
    /// 018's Main (ZaldeVioMicrokernel.CreateNew(container).Run(args), with the catalog of the ZaldeVio.*.dll beside it),
    /// composed as PluginKernel composes the kernel in the test process (KernelComposition). Copied into a copy of 018's
    /// output, it runs the plugins from 018's own layout.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            return KernelComposition.CreateKernel(new DirectoryCatalog(".", "ZaldeVio.*.dll")).Run(args);
        }
    }
}
