/*
 * Applies the same warning and critical memory rules to operating-system processes, keyed by
 * integer process id, with megabyte thresholds defaulting to 1300 and 1500. A warning fires when
 * the previous sample is outside the band between the two thresholds and the current one is inside
 * it. The critical path counts consecutive samples above the critical threshold, fires on the
 * second one, then drops the count. Log entries and events include what the process is running.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework;
using ZaldeVio.Framework.EventPublishing;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SystemMonitor.Extensions;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluators
{
    [Export(typeof(IEvaluator<ProcessInformation>))]
    public class ProcessMemoryEvaluator : IEvaluator<ProcessInformation>
    {
        private const string WarningSeverityEventMessage =
            "Process with id {0} and name {1}, running {2}, reached the warning severity for memory usage. " +
            "Quantity used: {3}";

        private const string CriticalSeverityEventMessage =
            "Process with id {0} and name {1}, running {2}, reached the critical severity for memory usage and " +
            "will be restarted. Quantity used: {3}";

        private readonly Lazy<long> _memoryUsageWarningThreshold;
        private readonly Lazy<long> _memoryUsageCriticalThreshold;

        /// <summary>
        /// Counter per process id. Unlike the plugin evaluator, a sample at or below critical
        /// stores 0 instead of removing the entry; entries are removed only when a critical event
        /// fires.
        /// </summary>
        private readonly ConcurrentDictionary<int, int> _evaluationsOnCriticalCounter =
            new ConcurrentDictionary<int, int>();

        public ProcessMemoryEvaluator()
        {
            _memoryUsageWarningThreshold = new Lazy<long>(GetMemoryWarningThreshold);
            _memoryUsageCriticalThreshold = new Lazy<long>(GetMemoryCriticalThreshold);
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IEventPublisher EventPublisher { get; set; }

        public bool EvaluateWarning(ProcessInformation previous, ProcessInformation current)
        {
            if (!(previous.MemoryUsage.NotInRange(_memoryUsageWarningThreshold.Value,
                _memoryUsageCriticalThreshold.Value) && current.MemoryUsage.IsInRange(
                    _memoryUsageWarningThreshold.Value, _memoryUsageCriticalThreshold.Value)))
            {
                return false;
            }

            // Running is joined with commas for the log and message text, while the event data
            // keeps the original value.
            var running = string.Join(",", current.Running);
            var memoryUsed = current.MemoryUsage.BytesToMegabytes();

            Logger.WarnProcessMemoryWarningThreshold(current.Name, running, memoryUsed);

            PublishEvent(EventSeverity.Warn,
                WarningSeverityEventMessage.Fmt(current.Id, current.Name, running, memoryUsed), current);

            return true;
        }

        public bool EvaluateCritical(ProcessInformation previous, ProcessInformation current)
        {
            // GetOrAdd creates a 0 entry for a new id. The next line then either extends the run
            // or resets it to 0.
            var evaluationsOnCriticalCounter = _evaluationsOnCriticalCounter.GetOrAdd(current.Id, 0);
            evaluationsOnCriticalCounter = current.MemoryUsage > _memoryUsageCriticalThreshold.Value
                ? ++evaluationsOnCriticalCounter
                : 0;

            // For example, at 1600 MB against the default 1500 MB, the first sample stores 1 and
            // returns false, and a second consecutive one stores 2 and fires. Any sample at or
            // below 1500 MB in between stores 0.
            _evaluationsOnCriticalCounter.AddOrUpdate(
                current.Id,
                evaluationsOnCriticalCounter,
                (k, v) => evaluationsOnCriticalCounter);

            if (evaluationsOnCriticalCounter <= 1)
            {
                return false;
            }

            var running = string.Join(",", current.Running);
            var memoryUsed = current.MemoryUsage.BytesToMegabytes();

            Logger.WarnProcessMemoryCriticalThreshold(current.Name, running, memoryUsed);

            PublishEvent(EventSeverity.Critical,
                CriticalSeverityEventMessage.Fmt(current.Id, current.Name, running, memoryUsed), current);

            // Removing the count after firing means the next critical event needs two new
            // consecutive samples above the threshold.
            _evaluationsOnCriticalCounter.TryRemove(current.Id, out evaluationsOnCriticalCounter);

            return true;
        }

        private void PublishEvent(EventSeverity severity, string description, ProcessInformation process)
        {
            var message = new EventContent { Severity = severity, Description = description };

            message.CustomData.ProcessId = process.Id;
            message.CustomData.ProcessName = process.Name;
            message.CustomData.MemoryUsage = process.MemoryUsage;
            message.CustomData.Running = process.Running;

            EventPublisher.PublishEvent(message);
        }

        #region Settings

        private long GetMemoryWarningThreshold()
        {
            // The megabyte setting is converted to bytes to match MemoryUsage, which is compared
            // in bytes.
            return ((long)SystemProperties.SafeGet("SystemMonitor.ProcessMemoryWarningThreshold", 1300L))
                .MegabytesToBytes();
        }

        private long GetMemoryCriticalThreshold()
        {
            return ((long)SystemProperties.SafeGet("SystemMonitor.ProcessMemoryCriticalThreshold", 1500L))
                .MegabytesToBytes();
        }

        #endregion
    }
}
