/*
 * Stores and returns a set of plugin descriptors through a Get and Set pair.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    public interface IPluginDescriptorCache
    {
        IEnumerable<PluginDescriptor> Get();
        void Set(IEnumerable<PluginDescriptor> pluginDescriptors);
    }
}
