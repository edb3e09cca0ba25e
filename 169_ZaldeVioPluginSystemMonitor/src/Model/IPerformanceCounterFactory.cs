using ZaldeVio.Plugin.SystemMonitor.Model.Domain;

namespace ZaldeVio.Plugin.SystemMonitor.Model
{
  /// <summary>
  /// Represents a factory for instances of <see cref="IPerformanceCounter"/>.
  /// </summary>
  public interface IPerformanceCounterFactory
  {
    /// <summary>
    /// Creates a new instance of <see cref="IPerformanceCounter"/> by using the specified parameters.
    /// </summary>
    /// <param name="categoryName">The name of the performance counter category.</param>
    /// <param name="counterName">The name of the performance counter.</param>
    /// <param name="instanceName">The name of the performance counter instance.</param>
    /// <returns>The new instance of <see cref="IPerformanceCounter"/>.</returns>
    IPerformanceCounter CreateNew(string categoryName, string counterName, string instanceName);
  }
}
