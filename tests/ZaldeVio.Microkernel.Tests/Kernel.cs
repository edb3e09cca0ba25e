using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.ProductSpecification;

namespace ZaldeVio.Microkernel.Tests
{
    /// <summary>
    /// Composes the kernel's own classes with MEF, as the kernel does, from the given parts plus
    /// the logger, descriptor cache and product specification that the start would give them.
    /// </summary>
    internal static class Kernel
    {
        public static CompositionContainer Compose(params System.Type[] parts)
        {
            var container = new CompositionContainer(new TypeCatalog(parts), true);
            container.ComposeExportedValue<ILogger>(EmptyLogger.Instance);
            container.ComposeExportedValue<IPluginDescriptorCacheFactory>(EmptyPluginDescriptorCacheFactory.Instance);
            container.ComposeExportedValue<IProductSpecificationManager>(AlwaysValidProductSpecificationManager.Instance);
            return container;
        }
    }

    /// <summary>A plugin for the discovery tests; its assembly is copied into plugin folders.</summary>
    public class AlphaPlugin : PluginBase
    {
    }
}
