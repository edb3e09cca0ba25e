using System;

namespace ZaldeVio.Framework.Persistence
{
  public interface IPluginRavenRecovery
  {
    /// <summary>
    /// Sets corrupted flag and unloads plugin.
    /// </summary>
    /// <param name="exception">Exception which is used to check if it is disk full</param>
    void UnloadAndRepairIfCorrupted(Exception exception);
  }
}
