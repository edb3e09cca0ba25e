/*
 * Answers status queries for the monitor: instance settings, plugin counts by state, which plugins
 * run in which process, and memory, disk and CPU figures. Each method reads its imported services
 * or native calls on demand. Only the processor-time counter is created once, on the first CPU
 * query, and then reused.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Services
{
    using global::ZaldeVio.Plugin.SystemMonitor.Model.Domain;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Domain;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Factories;
    using global::ZaldeVio.Contracts.SystemMonitor.Model.Services;
    using global::ZaldeVio.Framework;
    using global::ZaldeVio.Framework.InternalServices;
    using global::ZaldeVio.Framework.InternalServices.Failover;
    using global::ZaldeVio.Framework.InternalServices.Processes;
    using global::ZaldeVio.Plugin.SystemMonitor.Model;

    [Export(typeof(ISystemStatus))]
    public class SystemStatus : ISystemStatus
    {
        /// <summary>
        /// Fixed labels that GetProcesses uses as the description of the microkernel and database
        /// server processes.
        /// </summary>
        private static readonly string[] RunningInMicrokernel = { "TELRAVIO Microkernel" };
        private static readonly string[] RunningInDatabaseServer = { "Database Server" };
        private readonly Lazy<IPerformanceCounter> _perfCounter;

        public SystemStatus()
        {
            // Deferring creation lets PerformanceCounterFactory be imported first, since imports
            // are set after construction.
            _perfCounter = new Lazy<IPerformanceCounter>(GetProcessorTimePerformanceCounter);
        }

        [Import]
        public IProcessFactory ProcessFactory { get; set; }

        [Import]
        public IPluginMonitor PluginMonitor { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public ISystemStatus Status { get; set; }

        [Import]
        public IRemoteInstanceOperation RemoteInstanceOperation { get; set; }

        [Import]
        public IDatabase Database { get; set; }

        [Import]
        public IProcessesManager ProcessesManager { get; set; }

        [Import]
        public ISystemInformationFactory SystemInformationFactory { get; set; }

        [Import]
        public IProcessInformationFactory ProcessInformationFactory { get; set; }

        [Import]
        internal IPerformanceCounterFactory PerformanceCounterFactory { get; set; }

        [Import]
        internal IFailoverService FailoverService { get; set; }

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        public Dictionary<string, string> GetInstanceProperties()
        {
            // Missing properties come back as null values. Reading Database.Url resolves the
            // database base address if that has not happened yet, and the version entries are null
            // when the version is null.
            return new Dictionary<string, string>
                {
                    { "instanceName", SystemProperties.Get<string>(DefaultSystemProperties.InstanceName, default(string)) },
                    { "multicastPort", SystemProperties.Get<string>("MulticastPort", default(string)) },
                    { "multicastGroup", SystemProperties.Get<string>("MulticastGroup", default(string)) },
                    { "databaseUrl", Database.Url.ToString() },
                    { "isPromoted", FailoverService.IsPromoted.ToString() },
                    { "isManualManagementEnabled", FailoverService.IsManualManagementEnabled.ToString() },
                    { "productVersion", Microkernel.ProductInformation.ProductVersion?.ToString() },
                    { "microkernelVersion", Microkernel.ProductInformation.MicrokernelVersion?.ToString() }
                };
        }

        public Dictionary<string, int> GetPluginsSummary()
        {
            // Keys are plugin states and values are counts: two plugins in one state and one in
            // another give two entries with counts 2 and 1, and no plugins give an empty
            // dictionary.
            return PluginMonitor.PluginsLoaded().ToList().GroupBy(i => i.State).ToDictionary(i => i.Key, i => i.Count());
        }

        public SystemInformation GetSystemInformation()
        {
            return SystemInformationFactory.GetCurrent();
        }

        public IEnumerable<ProcessInformation> GetProcesses()
        {
            var plugins = PluginMonitor.PluginsLoaded();
            var pluginHostProcesses = ProcessesManager.PluginHostProcesses.ToArray();

            // Plugins not found in any plugin host, as judged by PluginMonitorEqualityComparer,
            // are treated as running inside the microkernel process.
            var notRunningInPluginHost = plugins
                .Except(pluginHostProcesses.SelectMany(i => i.PluginInstances), PluginMonitorEqualityComparer.Instance);

            // The collection initializer throws ArgumentException if the database server and
            // microkernel process ids are equal.
            var nativeProcesses = new Dictionary<int, IEnumerable<string>>
                {
                    { ProcessesManager.DatabaseServerProcessId, RunningInDatabaseServer },
                    { ProcessesManager.MicrokernelProcessId, RunningInMicrokernel.Concat(notRunningInPluginHost.Select(ShortName)) },
                };

            // ToDictionary throws on duplicate plugin host process ids, and a host id equal to a
            // native id is not merged, so it yields two entries.
            return pluginHostProcesses.ToDictionary(i => i.ProcessId, i => i.PluginInstances.Select(ShortName))
                .Concat(nativeProcesses)
                .Select(i =>
                    {
                        // Ids for which the factory returns no process are dropped, and this query
                        // runs only when the result is enumerated.
                        var process = ProcessFactory.GetProcess(i.Key);
                        return process != null ? ProcessInformationFactory.CreateNew(process, i.Value.Distinct()) : null;
                    })
                .Where(i => i != null);
        }

        public MemoryStatus GetMemoryStatus()
        {
            var ms = new MemoryStatus();
            var memmoryStatus = new MemoryStatusEx();
            // If the native call fails, the totals stay at the MemoryStatus defaults.
            if (NativeMethods.GlobalMemoryStatusEx(memmoryStatus))
            {
                ms.TotalPhysical = memmoryStatus.TotalPhysical;
                ms.AvailablePhysical = memmoryStatus.AvailablePhysical;
            }

            return ms;
        }

        public DiskStatus GetDiskStatus()
        {
            var ds = new DiskStatus();
            ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
            if (NativeMethods.GetDiskFreeSpaceEx(null, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes))
            {
                ds.TotalSpace = totalNumberOfBytes;
                // FreeSpace takes the total free bytes on the disk, not the count reported as
                // available to the caller.
                ds.FreeSpace = totalNumberOfFreeBytes;
            }

            return ds;
        }

        public decimal GetCPUUsage()
        {
            // The value is rounded to two decimals with midpoints away from zero, so 12.345
            // becomes 12.35.
            return Math.Round((decimal)_perfCounter.Value.NextValue(), 2, MidpointRounding.AwayFromZero);
        }

        private static string ShortName(global::ZaldeVio.Framework.InternalServices.PluginMonitorInfo pluginMonitorInfo)
        {
            return pluginMonitorInfo.ShortName;
        }

        private IPerformanceCounter GetProcessorTimePerformanceCounter()
        {
            return PerformanceCounterFactory.CreateNew("Processor", "% Processor Time", "_Total");
        }
    }
}
