/*
 * Checks a plugin's memory usage, in bytes, against warning and critical thresholds configured in
 * megabytes, and reports crossings through the logger and the event publisher. EvaluateWarning
 * compares the previous and current samples and fires only on the step into the warning band, so a
 * plugin that stays in the band is reported once per entry. EvaluateCritical keeps a per-plugin
 * count of consecutive samples above the critical threshold, fires on the second one and then
 * clears the count. Thresholds are read lazily on first use and cached.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework;
using PluginInformation = ZaldeVio.Contracts.SystemMonitor.Model.Domain.PluginInformation;
using ZaldeVio.Framework.EventPublishing;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SystemMonitor.Extensions;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring.Evaluators
{
    [Export(typeof(IEvaluator<PluginInformation>))]
    public class PluginMemoryEvaluator : IEvaluator<PluginInformation>
    {
        private const string WarningSeverityEventMessage =
            "Plugin {0} on node {1} reached the warning threshold for memory usage. Quantity used: {2} megabytes.";

        private const string CriticalSeverityEventMessage =
            "Plugin {0} on node {1} reached the critical threshold for memory usage and will be restarted. " +
            "Quantity used: {2} megabytes.";

        private readonly Lazy<long> _memoryUsageWarningThreshold;
        private readonly Lazy<long> _memoryUsageCriticalThreshold;

        /// <summary>
        /// Holds only the count of the current run above critical. Any sample at or below the
        /// threshold leaves no entry for that plugin.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, int> _evaluationsOnCriticalCounter =
            new ConcurrentDictionary<Guid, int>();

        public PluginMemoryEvaluator()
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

        public bool EvaluateWarning(PluginInformation previous, PluginInformation current)
        {
            // Fires only on a transition: the previous sample is outside the band and the current
            // one is inside it. A plugin that stays in the band returns false here.
            if (!(previous.MemoryUsage.NotInRange(_memoryUsageWarningThreshold.Value,
                _memoryUsageCriticalThreshold.Value) && current.MemoryUsage.IsInRange(
                    _memoryUsageWarningThreshold.Value, _memoryUsageCriticalThreshold.Value)))
            {
                return false;
            }

            var memoryUsed = current.MemoryUsage.BytesToMegabytes();

            Logger.WarnPluginMemoryWarningThreshold(current.Name, current.Node, memoryUsed);

            PublishMessage(EventSeverity.Warn, current,
                WarningSeverityEventMessage.Fmt(current.Name, current.Node, memoryUsed));

            return true;
        }


        public bool EvaluateCritical(PluginInformation previous, PluginInformation current)
        {
            // The count is taken out first, so every early return below leaves the plugin with no
            // entry, which resets the run. A missing entry yields 0.
            _evaluationsOnCriticalCounter.TryRemove(current.Id, out var evaluationsOnCriticalCounter);

            if (current.MemoryUsage <= _memoryUsageCriticalThreshold.Value)
            {
                return false;
            }

            // For example, on the first sample above critical, 0 becomes 1, is stored and returns
            // false. The next consecutive sample makes it 2 and fires.
            evaluationsOnCriticalCounter++;

            _evaluationsOnCriticalCounter.AddOrUpdate(
                current.Id,
                evaluationsOnCriticalCounter,
                (k, v) => evaluationsOnCriticalCounter);

            if (evaluationsOnCriticalCounter <= 1)
            {
                return false;
            }

            var memoryUsed = current.MemoryUsage.BytesToMegabytes();

            Logger.WarnPluginMemoryCriticalThreshold(current.Name, current.Node, memoryUsed);

            PublishMessage(EventSeverity.Critical, current,
                CriticalSeverityEventMessage.Fmt(current.Name, current.Node, memoryUsed));

            // Cleared after firing, so the next event needs two fresh consecutive samples above
            // the threshold.
            _evaluationsOnCriticalCounter.TryRemove(current.Id, out evaluationsOnCriticalCounter);

            return true;
        }

        private void PublishMessage(EventSeverity severity, PluginInformation plugin, string description)
        {
            var message = new EventContent { Severity = severity, Description = description };

            message.CustomData.PluginName = plugin.Name;
            message.CustomData.Node = plugin.Node;
            // The raw byte count goes into the event data, while the description carries
            // megabytes.
            message.CustomData.MemoryUsage = plugin.MemoryUsage;

            EventPublisher.PublishEvent(message);
        }

        #region Settings

        private long GetMemoryWarningThreshold()
        {
            // The setting is in megabytes (default 400). It is converted to bytes because
            // MemoryUsage is compared in bytes.
            return ((long)SystemProperties.SafeGet("SystemMonitor.PluginMemoryWarningThreshold", 400L))
                .MegabytesToBytes();
        }

        private long GetMemoryCriticalThreshold()
        {
            return ((long)SystemProperties.SafeGet("SystemMonitor.PluginMemoryCriticalThreshold", 500L))
                .MegabytesToBytes();
        }

        #endregion
    }
}
