using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.SystemMonitor;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring;
using ZaldeVio.Plugin.SystemMonitor.Services;

namespace ZaldeVio.Plugin.SystemMonitor
{
    /// <summary>
    /// The system monitor plugin: serves the ISystemMonitor operations, opens the web host of its
    /// controllers and runs the active monitoring while started.
    /// </summary>
    [Export(typeof(ISystemMonitor))]
    public class SystemMonitorPlugin : SystemMonitorBase
    {
        [Import]
        internal IWebHostService WebHostService;

        [Import]
        internal IActiveMonitor ActiveMonitor;

        [Import]
        internal IPluginOperation PluginOperation;

        [Import]
        internal ISystemStatus SystemStatus;

        [Import]
        internal IDataExporter DataExporter;

        public override IEnumerable<LogDescriptor> LogTable => Extensions.LoggerExtensions.Table;

        public override void OnStart()
        {
            WebHostService.Open();
            ActiveMonitor.Start();
        }

        public override void OnStop()
        {
            ActiveMonitor.Stop();
        }

        public override IEnumerable<PluginInformation> GetPlugins()
        {
            return PluginOperation.GetPlugins().ToArray();
        }

        public override IEnumerable<ProcessInformation> GetProcesses()
        {
            return SystemStatus.GetProcesses().ToArray();
        }

        public override SystemInformation GetSystemInformation()
        {
            return SystemStatus.GetSystemInformation();
        }

        public override string GetZaldeVioInstanceStatusAsJson(bool full)
        {
            return DataExporter.ExportFromCurrentInstance(full);
        }
    }
}
