using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Plugins are searched for in a single folder.
    /// </summary>
    public interface IPluginsFinder
    {
        IEnumerable<PluginDescriptor> FindPlugins(string folder);
    }
}
