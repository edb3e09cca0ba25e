/*
 * Exposes plugin listing and lifecycle control. Reads go through the imported plugin monitor with
 * counters refreshed and are mapped to contract objects. Start, stop and restart hand the plugin
 * id to the imported controller on a background task.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Collections.Generic;
    using System;
    using System.Threading.Tasks;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Contracts.SystemMonitor.Model.Services;
    using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
    using Extensions;

    [Export(typeof(IPluginOperation))]
    public class PluginOperation : IPluginOperation
    {
        [Import]
        internal IPluginController PluginController { get; set; }

        [Import]
        internal IPluginMonitor PluginMonitor { get; set; }

        public IEnumerable<PluginInformation> GetPlugins()
        {
            // The Select is deferred, so the mapping happens only as the caller enumerates the
            // result.
            return PluginMonitor.PluginsLoaded(refreshCounters : true).Select(i => i.ToPluginInformation());
        }

        public PluginInformation GetPlugin(Guid id)
        {
            return PluginMonitor.GetPluginMonitorInfo(id, refreshCounters: true).ToPluginInformation();
        }

        public void StartPlugin(Guid pluginId)
        {
            // The task is not awaited, so the call returns before the plugin changes state, and a
            // failure inside the controller does not reach the caller.
            TaskEx.Run(() => PluginController.Start(pluginId));
        }

        public void StopPlugin(Guid pluginId)
        {
            TaskEx.Run(() => PluginController.Stop(pluginId));
        }

        public void RestartPlugin(Guid pluginId)
        {
            TaskEx.Run(() => PluginController.Restart(pluginId));
        }
    }
}
