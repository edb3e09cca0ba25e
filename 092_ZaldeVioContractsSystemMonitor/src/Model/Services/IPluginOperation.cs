/*
 * Plugin management: lists all plugins, finds one by Guid, and starts, stops or restarts one by
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{   
    public interface IPluginOperation
    {
        IEnumerable<PluginInformation> GetPlugins();
        PluginInformation GetPlugin(Guid id);
        void StartPlugin(Guid pluginId);
        void StopPlugin(Guid pluginId);
        void RestartPlugin(Guid pluginId);
    }
}
