/*
 * Maps a plugin monitor record onto the PluginInformation contract type, copying identity, state,
 * resource figures and hosting location field by field; the contract's Name is taken from
 * ShortName.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Extensions
{
    using ZaldeVio.Framework;
    using ZaldeVio.Framework.InternalServices;
    using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
    using PluginInformation = ZaldeVio.Contracts.SystemMonitor.Model.Domain.PluginInformation;

    public static class PluginMonitorInfoExtensions
    {
        public static PluginInformation ToPluginInformation(this PluginMonitorInfo pluginMonitorInfo)
        {
            var pluginInformation = new PluginInformation();
            pluginInformation.Id = pluginMonitorInfo.Id;
            pluginInformation.Name = pluginMonitorInfo.ShortName;
            pluginInformation.Version = "{0}.{1}.{2}.{3}".Fmt(pluginMonitorInfo.Version.Major, pluginMonitorInfo.Version.Minor, pluginMonitorInfo.Version.Build, pluginMonitorInfo.Version.Revision);
            pluginInformation.State = pluginMonitorInfo.State;
            pluginInformation.MemoryUsage = pluginMonitorInfo.Memory;
            pluginInformation.ProcessorTime = (long)pluginMonitorInfo.Processor;
            pluginInformation.Service = pluginMonitorInfo.Service;
            pluginInformation.Node = pluginMonitorInfo.Node;

            return pluginInformation;
        }
    }
}
