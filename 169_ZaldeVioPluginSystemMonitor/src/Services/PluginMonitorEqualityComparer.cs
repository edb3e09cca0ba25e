using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    /// <summary>
    /// Plugin monitor entries are the same plugin when their ids are equal.
    /// </summary>
    public class PluginMonitorEqualityComparer : IEqualityComparer<PluginMonitorInfo>
    {
        public static readonly PluginMonitorEqualityComparer Instance = new PluginMonitorEqualityComparer();

        public bool Equals(PluginMonitorInfo x, PluginMonitorInfo y)
        {
            return x?.Id == y?.Id;
        }

        public int GetHashCode(PluginMonitorInfo obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
