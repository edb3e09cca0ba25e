/*
 * Supplies process evaluables to the monitor and caches them by Id, so a process keeps its history
 * between rounds. Each read of Evaluables takes the current processes from the system status. It
 * wraps them, merges them into the cache, and then drops cached entries whose process no longer
 * appears. For example, with Process/10 and Process/11 cached and processes 11 and 12 current, the
 * cache ends with 11 and 12.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework.InternalServices.Processes;
using ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluables;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Providers
{
    [Export(typeof(IEvaluableProvider))]
    public class ProcessEvaluableProvider : IEvaluableProvider
    {
        [Import]
        public ISystemStatus SystemStatus { get; set; }

        [Import]
        public IProcessesManager ProcessesManager { get; set; }

        [ImportMany]
        public IEnumerable<IEvaluator<ProcessInformation>> Evaluators { get; set; }

        private readonly ConcurrentDictionary<string, ProcessEvaluable> _processEvaluables = new ConcurrentDictionary<string, ProcessEvaluable>();

        public IEnumerable<IEvaluable> Evaluables
        {
            get
            {
                var currentEvaluables = SystemStatus.GetProcesses().Select(i => new ProcessEvaluable(i)
                    {
                        Evaluators = Evaluators,
                        ProcessesManager = ProcessesManager
                    })
                    .ToList();
                // Merges before purging, so entries for processes that are still alive keep their
                // existing instance and history.
                currentEvaluables.ForEach(UpdateEvaluable);

                PurgeDeadProcesses(currentEvaluables);

                return _processEvaluables.Values;
            }
        }

        private void PurgeDeadProcesses(IEnumerable<ProcessEvaluable> currentEvaluables)
        {
            var evaluablesIds = currentEvaluables.Select(i => i.Id);
            // The stale keys are collected into a list first, and only then removed.
            _processEvaluables.Keys.Where(i => !evaluablesIds.Contains(i)).ToList().ForEach(i => _processEvaluables.TryRemove(i, out var _));
        }

        private void UpdateEvaluable(ProcessEvaluable evaluable)
        {
            // The existing instance receives the new snapshot and stays in place, so its
            // Previous/Subject pair spans two rounds.
            _processEvaluables.AddOrUpdate(evaluable.Id, evaluable, (s, pluginEvaluable) =>
                {
                    pluginEvaluable.UpdateSubject(evaluable.Subject);
                    return pluginEvaluable;
                });
        }
    }
}
