using System;
using System.Threading.Tasks;

namespace ZaldeVio.Plugin.SystemMonitor.ActiveMonitoring
{
  /// <summary>
  /// Represents a component that monitors one or several specific aspects and records the results.
  /// </summary>
  public interface IActiveMonitor
  {
    /// <summary>
    /// Begins the active monitoring. This method returns after all required initial steps have been taken.
    /// Monitoring continues in the background until <see cref="Stop"/> is called.
    /// </summary>
    Task Start();
    
    /// <summary>
    /// Stops the active monitoring.
    /// </summary>
    void Stop();
    
    /// <summary>
    /// Gets the time span in between single monitor updates.
    /// </summary>
    /// <returns>The time span in between single monitor updates.</returns>
    TimeSpan GetMonitorInterval();
  }
}
