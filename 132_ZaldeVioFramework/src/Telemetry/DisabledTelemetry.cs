/*
 * ITelemetry that reports nothing: IsEnabled is always false and metrics are discarded.
 */
namespace ZaldeVio.Framework.Telemetry
{
    public class DisabledTelemetry : ITelemetry
    {
        public bool IsEnabled { get; }

        public void ReportMetric(string name, double value, string unit = "")
        {
        }
    }
}
