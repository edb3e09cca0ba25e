using System.Collections.Generic;
using ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring;
using ZaldeVio.Contracts.SystemMonitor.Model.Domain;

namespace ZaldeVio.Plugin.SystemMonitor.Telemetry
{
  /// <summary>
  /// Represents an object that reports telemetry data.
  /// </summary>
  public interface ITelemetryReporter
  {
    /// <summary>
    /// Reports the specified set of information.
    /// </summary>
    /// <param name="systemInformation">Information about the underlying system.</param>
    /// <param name="processInformation">Information about all monitored processes.</param>
    /// <param name="pluginInformation">Information about all monitored plugins.</param>
    /// <remarks>
    /// This method gives no guarantees whether the specified information is successfully reported.
    /// </remarks>
    void Report(SystemInformation systemInformation,
      IEnumerable<IEvaluable<ProcessInformation>> processInformation,
      IEnumerable<IEvaluable<PluginInformation>> pluginInformation);
  }
}
