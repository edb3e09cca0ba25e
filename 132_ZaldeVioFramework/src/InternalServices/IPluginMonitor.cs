namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reports loaded plugins. getMemory asks for memory figures as well.
    /// </summary>
    public interface IPluginMonitor
    {
        IEnumerable<PluginMonitorInfo> PluginsLoaded(bool getMemory);

        PluginMonitorInfo GetPluginMonitorInfo(Guid pluginId, bool getMemory);
    }
}
