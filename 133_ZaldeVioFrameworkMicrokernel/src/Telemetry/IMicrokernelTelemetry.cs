/*
 * Reports a named per-plugin metric value with an optional unit, plus an enabled flag.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Telemetry
{
    public interface IMicrokernelTelemetry
    {
        bool IsEnabled { get; }

        void ReportMetric(Guid pluginId, string name, double value, string unit = "");
    }
}
