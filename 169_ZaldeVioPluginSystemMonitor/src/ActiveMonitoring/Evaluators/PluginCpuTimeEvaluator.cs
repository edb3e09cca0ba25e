/*
 * Watches each plugin's CPU share between two consecutive monitor samples and raises warning and
 * critical log entries and events. The thresholds and the number of critical samples needed are
 * read from system properties on first use and then kept for the object's lifetime.
 * EvaluateWarning announces a plugin once when it enters the band from the warning threshold to
 * the critical threshold, and forgets it when it leaves. EvaluateCritical fires only after usage
 * stays at or above the critical threshold for a set number of consecutive calls. Per-plugin state
 * lives in two concurrent dictionaries keyed by plugin id.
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
    public class PluginCpuTimeEvaluator : IEvaluator<PluginInformation>
    {
        private const string WarningSeverityEventMessage =
            "Plugin {0} on node {1} is using more than the warning threshold of {2}% of CPU time.";

        private const string CriticalSeverityEventMessage =
            "Plugin {0} on node {1} used more than the critical threshold of {2}% of CPU time for {3} straight " +
            "seconds and will be restarted.";

        /// <summary>
        /// Used as a set of plugin ids already announced in the warning band; the byte value is
        /// never read.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, byte> _pluginsInWarning = new ConcurrentDictionary<Guid, byte>();

        /// <summary>
        /// Consecutive critical samples per plugin id. An entry is removed when usage drops below
        /// the critical threshold or when the critical event fires.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, int> _evaluationsOnCriticalCounter =
            new ConcurrentDictionary<Guid, int>();

        private readonly Lazy<int> _cpuUsageWarningThreshold;
        private readonly Lazy<int> _cpuUsageCriticalThreshold;
        private readonly Lazy<int> _maxEvaluationsOnCritical;

        /// <summary>
        /// The settings are wrapped in Lazy because MEF sets the imported properties after the
        /// constructor returns, so SystemProperties cannot be read here. Once read, a value is
        /// cached and later property changes are not picked up.
        /// </summary>
        public PluginCpuTimeEvaluator()
        {
            _cpuUsageWarningThreshold = new Lazy<int>(GetWarningThreshold);
            _cpuUsageCriticalThreshold = new Lazy<int>(GetCriticalThreshold);
            _maxEvaluationsOnCritical = new Lazy<int>(GetMaxEvaluationsOnCritical);
        }

        [Import]
        public IActiveMonitor ActiveMonitor { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IEventPublisher EventPublisher { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        public bool EvaluateWarning(PluginInformation previous, PluginInformation current)
        {
            var currentUsage = GetCpuUsagePercentage(previous, current);

            if (!currentUsage.IsInRange(_cpuUsageWarningThreshold.Value, _cpuUsageCriticalThreshold.Value))
            {
                byte trash;
                // Leaving the band clears the entry, so a later return into the band is announced
                // again.
                _pluginsInWarning.TryRemove(current.Id, out trash);
                return false;
            }

            // Already announced: still report the warning, but do not log or publish a second
            // time.
            if (_pluginsInWarning.ContainsKey(current.Id))
            {
                return true;
            }

            _pluginsInWarning.GetOrAdd(current.Id, x => 0);

            Logger.WarnPluginCpuUsageWarning(current.Name, current.Node, _cpuUsageWarningThreshold.Value);

            PublishMessage(EventSeverity.Warn, current,
                WarningSeverityEventMessage.Fmt(current.Name, current.Node, _cpuUsageWarningThreshold.Value));

            return true;
        }

        public bool EvaluateCritical(PluginInformation previous, PluginInformation current)
        {
            int counter;
            if (GetCpuUsagePercentage(previous, current) < _cpuUsageCriticalThreshold.Value)
            {
                _evaluationsOnCriticalCounter.TryRemove(current.Id, out counter);
                return false;
            }

            // TryGetValue leaves counter at 0 for a plugin with no entry, so the first critical
            // sample counts as 1.
            _evaluationsOnCriticalCounter.TryGetValue(current.Id, out counter);
            // With the default of 5, samples one to four store 1 to 4 and return false, and the
            // fifth reaches 5 and falls through to fire. A setting of 1 or less fires on the first
            // critical sample.
            if (++counter < _maxEvaluationsOnCritical.Value)
            {
                _evaluationsOnCriticalCounter.AddOrUpdate(
                    current.Id,
                    pluginId => counter,
                    (pluginId, i) => counter);

                return false;
            }

            // Removing the count means a plugin still above the threshold needs another full run
            // of samples before it fires again.
            _evaluationsOnCriticalCounter.TryRemove(current.Id, out counter);

            // Duration quoted in the log and event text. For example, 5 samples with a 10-second
            // interval gives 50 seconds.
            var sustainedSeconds = _maxEvaluationsOnCritical.Value * (int)ActiveMonitor.GetMonitorInterval().TotalSeconds;

            Logger.WarnPluginCpuUsageCritical(current.Name, current.Node, _cpuUsageCriticalThreshold.Value,
                sustainedSeconds);

            PublishMessage(EventSeverity.Critical, current,
                CriticalSeverityEventMessage.Fmt(current.Name, current.Node, _cpuUsageCriticalThreshold.Value,
                    sustainedSeconds));

            return true;
        }

        private void PublishMessage(EventSeverity severity, PluginInformation plugin, string description)
        {
            var message = new EventContent { Severity = severity, Description = description };

            message.CustomData.PluginName = plugin.Name;
            message.CustomData.Node = plugin.Node;

            EventPublisher.PublishEvent(message);
        }

        private long GetCpuUsagePercentage(PluginInformation previous, PluginInformation current)
        {
            // Combines the monitor interval in milliseconds with the previous and current
            // processor-time readings. The result is compared directly with the percentage
            // settings.
            return CpuTimeCalculator.CalculatePeriodPercentage((long)ActiveMonitor.GetMonitorInterval().TotalMilliseconds,
                previous.ProcessorTime, current.ProcessorTime);
        }

        #region Settings

        private int GetWarningThreshold()
        {
            // Default 70 percent. This is the lower bound of the warning band, whose upper bound
            // is the critical setting (default 90).
            return SystemProperties.SafeGet("SystemMonitor.PluginCpuPercentageWarningThreshold", 70);
        }

        private int GetCriticalThreshold()
        {
            return SystemProperties.SafeGet("SystemMonitor.PluginCpuPercentageCriticalThreshold", 90);
        }

        private int GetMaxEvaluationsOnCritical()
        {
            return SystemProperties.SafeGet("SystemMonitor.PluginCpuPercentageMaxEvalsOnCritical", 5);
        }

        #endregion
    }
}
