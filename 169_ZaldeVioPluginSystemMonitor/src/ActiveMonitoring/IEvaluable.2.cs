namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
  /// <summary>
  /// Represents a process on a specific object.
  /// </summary>
  /// <typeparam name="T">The type of object the process evaluates.</typeparam>
  public interface IEvaluable<T> : IEvaluable
  {
    /// <summary>
    /// Gets the previous evaluation result of the process.
    /// </summary>
    T Previous { get; }
    
    /// <summary>
    /// Gets the current evaluation result of the process.
    /// </summary>
    T Subject { get; }

    /// <summary>
    /// Updates the current evaluation result of the process.
    /// </summary>
    /// <param name="subject">The new evaluation result.</param>
    void UpdateSubject(T subject);
  }
}
