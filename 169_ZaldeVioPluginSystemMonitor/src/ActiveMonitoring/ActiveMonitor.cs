/*
 * Runs a background loop that checks every evaluable from all imported providers once per
 * interval. Each round reads the providers, which refresh their cached evaluables, and runs all
 * evaluations in parallel. It then reports telemetry with the system information and the plugin
 * and process evaluables, and publishes an instance status message. Start reads the interval and
 * creates the cancellation source before the loop begins. Stop cancels that source, which ends the
 * loop at its next delay.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZaldeVio.Contracts.SystemMonitor.Messages;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Contracts.SystemMonitor.Model.Services;
using ZaldeVio.Framework;
using PluginInformation = ZaldeVio.Contracts.SystemMonitor.Model.Domain.PluginInformation;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Plugin.SystemMonitor.Telemetry;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
    [Export(typeof(IActiveMonitor))]
    public class ActiveMonitor : IActiveMonitor
    {
        private Task _monitorTask;
        private CancellationTokenSource _monitorTaskCancellation;
        private TimeSpan _monitorInterval;

        /// <summary>
        /// Reads whichever source the latest Start created, so Stop and the running loop share the
        /// same token.
        /// </summary>
        private CancellationToken CancellationToken => _monitorTaskCancellation.Token;

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [ImportMany]
        public IEvaluableProvider[] EvaluableProviders { get; set; }

        [Import]
        public ISystemStatus SystemStatus { get; set; }

        [Import]
        public ITelemetryReporter TelemetryReporter { get; set; }

        public Task Start()
        {
            // A running loop is reused. A loop that was stopped is left Canceled, because the
            // delay or the check below throws, so it can be started again.
            if (_monitorTask != null && !_monitorTask.IsCanceled && !_monitorTask.IsFaulted)
            {
                return _monitorTask;
            }

            // A missing, non-numeric or non-positive value leaves 0 here. For example, "30" gives
            // 30 seconds, while "abc" or "-5" give the one-minute default.
            int.TryParse(SystemProperties.Get("SystemMonitor.MonitorInterval"), out var monitorIntervalSeconds);
            _monitorInterval = monitorIntervalSeconds > 0
                ? TimeSpan.FromSeconds(monitorIntervalSeconds)
                : TimeSpan.FromMinutes(1);

            _monitorTaskCancellation = new CancellationTokenSource();
            return _monitorTask = MonitorAsync();
        }

        public void Stop()
        {
            _monitorTaskCancellation?.Cancel();
        }

        public TimeSpan GetMonitorInterval()
        {
            return _monitorInterval;
        }

        private async Task MonitorAsync()
        {
            // Yields so that Start returns the task before any evaluation work runs on the
            // caller's thread.
            await TaskEx.Yield();
            Logger.WriteDebug("Starting active monitoring.");

            while (true)
            {
                try
                {
                    // Reading Evaluables has side effects: each provider rebuilds and merges its
                    // cached evaluables before handing them over.
                    var evaluables = EvaluableProviders.SelectMany(i => i.Evaluables).ToList();
                    var evaluationTasks = evaluables.Select(i => i.EvaluateAsync(CancellationToken));

                    try
                    {
                        // WhenAll enumerates the lazy Select, so evaluation starts here. A failure
                        // in one evaluable is swallowed, so the status and telemetry below still
                        // go out.
                        await TaskEx.WhenAll(evaluationTasks);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    var systemInformation = SystemStatus.GetSystemInformation();
                    // The plugin and process evaluables are split by their generic interface.
                    // Subject holds the snapshot merged in this round.
                    var evaluablePlugins = evaluables.OfType<IEvaluable<PluginInformation>>().ToArray();
                    var evaluableProcesses = evaluables.OfType<IEvaluable<ProcessInformation>>().ToArray();

                    var instanceStatusMessage = new InstanceStatusMessage
                    {
                        InstanceName = SystemProperties.Get(DefaultSystemProperties.InstanceName),
                        Plugins = evaluablePlugins.Select(i => i.Subject),
                        Processes = evaluableProcesses.Select(i => i.Subject)
                    };
                    TelemetryReporter.Report(systemInformation, evaluableProcesses, evaluablePlugins);

                    // The publish task is not awaited, so the loop does not wait for delivery.
                    MessageHub.PublishAsync(instanceStatusMessage);
                }
                catch (Exception e)
                {
                    // Any other failure in the round is logged, and the loop carries on to the
                    // next interval.
                    Logger.WriteDebug("Failed to perform active monitoring.", e);
                }

                await TaskEx.Delay(_monitorInterval, CancellationToken);
                // Covers a Stop that arrives just as the delay completes, so no extra round starts
                // after cancellation.
                CancellationToken.ThrowIfCancellationRequested();
            }
        }
    }
}
