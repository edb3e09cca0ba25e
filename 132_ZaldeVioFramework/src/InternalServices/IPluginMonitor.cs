namespace ZaldeVio.Framework.InternalServices
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reports loaded plugins. refreshCounters asks for fresh memory figures as well.
    /// </summary>
    public interface IPluginMonitor
    {
        IEnumerable<PluginMonitorInfo> PluginsLoaded(bool refreshCounters = false);

        PluginMonitorInfo GetPluginMonitorInfo(Guid pluginId, bool refreshCounters = false);
    }
}
