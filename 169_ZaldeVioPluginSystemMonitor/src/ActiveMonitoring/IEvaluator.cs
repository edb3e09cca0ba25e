namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
  /// <summary>
  /// Represents evaluation rules that compare two evaluation objects of the type <typeparamref name="T"/>.
  /// </summary>
  /// <typeparam name="T">The type of the objects that represent the evaluation result.</typeparam>
  public interface IEvaluator<in T>
  {
    /// <summary>
    /// Evaluates whether a warning should be thrown.
    /// </summary>
    /// <param name="previous">The previous evaluation result.</param>
    /// <param name="current">The current evaluation result.</param>
    /// <returns>True if a warning should be thrown.</returns>
    bool EvaluateWarning(T previous, T current);
    /// <summary>
    /// Evaluates whether a critical state should be thrown.
    /// </summary>
    /// <param name="previous">The previous evaluation result.</param>
    /// <param name="current">The current evaluation result.</param>
    /// <returns>True if a critical state should be thrown.</returns>
    bool EvaluateCritical(T previous, T current);
  }
}
