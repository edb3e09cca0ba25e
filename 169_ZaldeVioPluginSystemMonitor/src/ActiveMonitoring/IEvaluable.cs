using System.Threading;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
  /// <summary>
  /// Represents a process that can be evaluated.
  /// </summary>
  public interface IEvaluable
  {
    /// <summary>
    /// Gets the ID of the evaluated process.
    /// </summary>
    string Id { get; }
    
    /// <summary>
    /// Evaluates the process.
    /// </summary>
    /// <param name="token">
    /// A cancellation token that might be used to abort the evaluation.
    /// </param>
    Task EvaluateAsync(CancellationToken token);
  }
}
