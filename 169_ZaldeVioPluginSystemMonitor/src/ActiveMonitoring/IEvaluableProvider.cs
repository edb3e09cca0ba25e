using System.Collections.Generic;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
  /// <summary>
  /// Represent a provider for <see cref="IEvaluable"/>s.
  /// </summary>
  public interface IEvaluableProvider
  {
    /// <summary>
    /// Provides an enumerable list of <see cref="IEvaluable"/>s.
    /// </summary>
    IEnumerable<IEvaluable> Evaluables { get; }
  }
}
