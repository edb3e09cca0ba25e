using System;
using ZaldeVio.Framework.Persistence.Extensions;

namespace ZaldeVio.Framework.Persistence
{
    /// <summary>
    /// Recovery for one plugin's database: an exception that shows corruption unloads the plugin and
    /// repairs its database.
    /// </summary>
    [Serializable]
    public class PluginRavenRecovery : IPluginRavenRecovery
    {
        private readonly Guid _pluginId;
        private readonly IRavenRecovery _ravenRecovery;

        public PluginRavenRecovery(Guid pluginId, IRavenRecovery ravenRecovery)
        {
            _pluginId = pluginId;
            _ravenRecovery = ravenRecovery;
        }

        public void UnloadAndRepairIfCorrupted(Exception exception)
        {
            if (exception.IndicatesDatabaseCorruption())
            {
                _ravenRecovery.UnloadAndRepair(_pluginId);
            }
        }
    }
}
