using System;
using System.ComponentModel.Composition;
using Newtonsoft.Json.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Plugin.SystemMonitor.Wrappers;

namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    /// <summary>
    /// Exports an instance's monitoring data as JSON: its properties, system figures, plugins,
    /// processes and the database server's statistics (the full set when fullStats is true).
    /// Other instances are asked through their system monitor's GetZaldeVioInstanceStatusAsJson
    /// (a WebGet operation of its service, which answers the JSON text as a JSON string).
    /// </summary>
    [Export(typeof(IDataExporter))]
    public class DataExporter : IDataExporter
    {
        [Import]
        internal ISystemStatus SystemStatus { get; set; }

        [Import]
        internal IPluginOperation PluginOperation { get; set; }

        [Import]
        internal IDatabase Database { get; set; }

        [Import]
        internal IRemoteInstanceOperation RemoteInstanceOperation { get; set; }

        public string ExportFromCurrentInstance(bool fullStats)
        {
            return Export(fullStats).ToString();
        }

        public string ExportFromAllKnownInstances(bool fullStats)
        {
            var instances = new JArray { Export(fullStats) };
            foreach (var remoteInstance in RemoteInstanceOperation.GetRemoteInstances())
            {
                var uri = new Uri(remoteInstance.SystemMonitorUri + "/service/GetZaldeVioInstanceStatusAsJson?full=" + fullStats.ToString().ToLowerInvariant());
                instances.Add(JObject.Parse(JToken.Parse(WebRequestWrapper.PerformGetRequestAsStringAsync(uri).Result).Value<string>()));
            }

            return instances.ToString();
        }

        private JObject Export(bool fullStats)
        {
            return new JObject
            {
                { "instanceProperties", JObjectWrapper.SerializeAndParseAsCamelCase(SystemStatus.GetInstanceProperties()) },
                { "systemInformation", JObjectWrapper.SerializeAndParseAsCamelCase(SystemStatus.GetSystemInformation()) },
                { "plugins", JArrayWrapper.SerializeAndParseAsCamelCase(PluginOperation.GetPlugins()) },
                { "processes", JArrayWrapper.SerializeAndParseAsCamelCase(SystemStatus.GetProcesses()) },
                { "database", Database.GetRawJsonStats(fullStats) }
            };
        }
    }
}
