/*
 * Sends system, process and plugin metrics to the telemetry service when it is enabled. The public
 * Report, exported as ITelemetryReporter, fans out to three overloads; each evaluable pairs a
 * current Subject with a Previous snapshot, and the two CPU counters become a percentage over the
 * active monitor's interval. Memory and disk go out in bytes, CPU in percent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;
using ZaldeVio.Framework.Telemetry;
using ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring;

namespace ZaldeVio.Plugin.SystemMonitor.Telemetry
{
    [Export(typeof(ITelemetryReporter))]
    public class TelemetryReporter : ITelemetryReporter
    {
        private const string CpuMetricName = "CPU";
        private const string MemoryMetricName = "Memory";
        private const string DiskSpaceMetricName = "DiskSpace";

        private const string PercentageUnit = "%";
        private const string BytesUnit = "bytes";

        [Import]
        public ITelemetry Telemetry { get; set; }

        [Import]
        public IActiveMonitor ActiveMonitor { get; set; }

        public void Report(SystemInformation systemInformation, IEnumerable<IEvaluable<ProcessInformation>> processInformation, IEnumerable<IEvaluable<PluginInformation>> pluginInformation)
        {
            // Checked once up front, so nothing is computed or sent while telemetry is off.
            if (!Telemetry.IsEnabled)
                return;

            Report(systemInformation);
            Report(processInformation);
            Report(pluginInformation);
        }

        private void Report(SystemInformation systemInformation)
        {
            var cpuUsage = Convert.ToDouble(systemInformation.CPUUsage);
            // Used memory is total minus available, e.g. 16 GB total with 6 GB available reports
            // 10 GB as bytes; disk space is the used space found the same way.
            var memoryUsage = Convert.ToDouble(systemInformation.Memory.TotalPhysical - systemInformation.Memory.AvailablePhysical);
            var diskSpace = Convert.ToDouble(systemInformation.Disk.TotalSpace - systemInformation.Disk.FreeSpace);

            Telemetry.ReportMetric(CpuMetricName, cpuUsage, PercentageUnit);
            Telemetry.ReportMetric(MemoryMetricName, memoryUsage, BytesUnit);
            Telemetry.ReportMetric(DiskSpaceMetricName, diskSpace, BytesUnit);
        }

        private void Report(IEnumerable<IEvaluable<ProcessInformation>> processInformation)
        {
            foreach (var evaluable in processInformation)
            {
                // Metric names become "Name-Id-CPU" and "Name-Id-Memory", e.g. process "svc" with
                // id 42 gives "svc-42-CPU".
                var name = String.Format("{0}-{1}", evaluable.Subject.Name, evaluable.Subject.Id);
                var processCpu = GetCpuUsagePercentage(evaluable.Previous.CPUUsage, evaluable.Subject.CPUUsage);
                var memoryUsage = evaluable.Subject.MemoryUsage;

                Telemetry.ReportMetric(String.Format("{0}-{1}", name, CpuMetricName), processCpu, PercentageUnit);
                Telemetry.ReportMetric(String.Format("{0}-{1}", name, MemoryMetricName), memoryUsage, BytesUnit);
            }
        }

        private void Report(IEnumerable<IEvaluable<PluginInformation>> pluginInformation)
        {
            foreach (var evaluable in pluginInformation)
            {
                var nameParts = new[]
                {
                    evaluable.Subject.Service,
                    evaluable.Subject.Node,
                    evaluable.Subject.Name
                };

                // Only null parts are dropped: Service null, Node "n1", Name "p" gives "n1-p",
                // while an empty Service would still leave a leading dash.
                var name = String.Join("-", nameParts.Where(i => i != null));
                var cpuUsage = GetCpuUsagePercentage(evaluable.Previous.ProcessorTime, evaluable.Subject.ProcessorTime);
                var memoryUsage = evaluable.Subject.MemoryUsage;

                Telemetry.ReportMetric(String.Format("{0}-{1}", name, CpuMetricName), cpuUsage, PercentageUnit);
                Telemetry.ReportMetric(String.Format("{0}-{1}", name, MemoryMetricName), memoryUsage, BytesUnit);
            }
        }

        /// <summary>
        /// The interval's TotalMilliseconds is cast to long, dropping any fraction, before being
        /// passed with both counters to CalculatePeriodPercentage.
        /// </summary>
        private long GetCpuUsagePercentage(long previous, long current)
        {
            return ActiveMonitoring.Evaluators.CpuTimeCalculator.CalculatePeriodPercentage((long) ActiveMonitor.GetMonitorInterval().TotalMilliseconds, previous, current);
        }
    }
}
