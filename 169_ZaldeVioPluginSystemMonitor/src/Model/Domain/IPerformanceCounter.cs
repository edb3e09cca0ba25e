namespace ZaldeVio.Plugin.SystemMonitor.Model.Domain
{
  /// <summary>
  /// Represents a performance counter.
  /// </summary>
  public interface IPerformanceCounter
  {
    /// <summary>
    /// Returns the counter's next sampled value.
    /// </summary>
    float NextValue();
  }
}
