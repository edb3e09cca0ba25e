/*
 * Exposes the microkernel's processes for monitoring and restarts as an exported
 * marshal-by-reference object. It reports its own process id, the database server's id and each
 * started plugin host with its plugin instances, and it can restart any of them by process id. It
 * also acts as a resolver provider that hands itself out for IProcessesManager requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using ZaldeVio.Framework.Common.Wrappers.Process;
using ZaldeVio.Framework.InternalServices.Processes;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Plugins;
using PluginHostProcessInfo = ZaldeVio.Framework.InternalServices.Processes.PluginHostProcess;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    [Export(typeof(IProcessesManager))]
    [Export(typeof(IResolverProvider))]
    public class ProcessesManager : MarshalByRefObject, IProcessesManager, IResolverProvider
    {
        [Import]
        public IProcessDatabaseServer ProcessDatabaseServer { get; set; }
        [Import]
        public IPluginHostProcessesManager PluginHostProcessesManager { get; set; }

        public int MicrokernelProcessId => Process.GetCurrentProcess().Id;
        /// <summary>
        /// -1 when the database server reports no process id.
        /// </summary>
        public int DatabaseServerProcessId => ProcessDatabaseServer.ProcessId ?? -1;
        /// <summary>
        /// Hosts whose process has not started are skipped; arrays are built so remote callers
        /// receive materialized data.
        /// </summary>
        public IEnumerable<PluginHostProcessInfo> PluginHostProcesses =>
            PluginHostProcessesManager.Processes.Where(process => process.ProcessId.HasValue)
                .Select(process => new PluginHostProcessInfo
                {
                    ProcessId = process.ProcessId.Value,
                    PluginInstances = process.PluginInstances.Select(PluginInstanceExtensions.ToMonitorInfo).ToArray()
                }).ToArray();

        public void RestartProcess(int processId)
        {
            // The database server is checked before the plugin hosts, and the first process with a
            // matching id wins.
            var allProcesses = new IResettableProcess[] { ProcessDatabaseServer }.Concat(PluginHostProcessesManager.Processes);
            var processToRestart = allProcesses.FirstOrDefault(a => a.ProcessId.HasValue && a.ProcessId.Value == processId);

            // An id that matches no known process is ignored.
            if (processToRestart != null)
                processToRestart.Restart();
        }

        /// <summary>
        /// Null gives an infinite lease, so remote proxies to this manager do not expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// pluginId and key are ignored; any type other than IProcessesManager resolves to null.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null)
            where T : class
        {
            if (typeof(T) == typeof(IProcessesManager))
                return this as T;
            return null;
        }
    }
}
