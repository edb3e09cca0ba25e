/*
 * Reports named double metrics, with the unit empty by default, and exposes an enabled flag.
 */
namespace ZaldeVio.Framework.Telemetry
{
    public interface ITelemetry
    {
        bool IsEnabled { get; }

        void ReportMetric(string name, double value, string unit = "");
    }
}
