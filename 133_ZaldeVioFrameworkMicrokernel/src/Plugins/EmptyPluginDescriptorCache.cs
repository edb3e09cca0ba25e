using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Represents an empty plugin descriptor cache.
    /// </summary>
    public class EmptyPluginDescriptorCache : IPluginDescriptorCache
    {
        /// <summary>
        /// Gets the one instance of this empty cache..
        /// </summary>
        public static readonly IPluginDescriptorCache Instance = new EmptyPluginDescriptorCache();

        /// <summary>
        /// Gets null.
        /// </summary>
        public IEnumerable<PluginDescriptor> Get()
        {
            // Null, not an empty list, signals a cache miss, so callers must treat null as nothing
            // cached.
            return null;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Set(IEnumerable<PluginDescriptor> pluginDescriptors)
        {
        }
    }
}
