using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Represents a factory of plugin descriptor caches that use disk and json as the main storage.
    /// </summary>
    [Export(typeof(IPluginDescriptorCacheFactory))]
    public class InDiskJsonPluginDescriptorCacheFactory : IPluginDescriptorCacheFactory
    {
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public IPluginDescriptorCache Create(string folder)
        {
            // Each call makes a new cache, hence a new folder hash computation on first use.
            return new InDiskJsonPluginDescriptorCache(folder, SystemProperties);
        }
    }
}
