using ZaldeVio.Plugin.SystemMonitor.Model.Domain;

namespace ZaldeVio.Plugin.SystemMonitor.Model
{
  /// <summary>
  /// Provides a method to instantiate new <see cref="IPerformanceCounter"/>.
  /// </summary>
  public interface IPerformanceCounterActivator
  {
    /// <summary>
    /// Creates a counter for the given category, counter and instance names.
    /// </summary>
    IPerformanceCounter CreateCounter(string categoryName, string counterName, string instanceName);
    /// <summary>
    /// Creates a counter that is bound to no category, counter or instance.
    /// </summary>
    IPerformanceCounter CreateEmptyCounter();
  }
}
