/*
 * Checks and repairs a data directory, optionally for one named database, or unloads and repairs
 * by plugin id.
 */
using System;
namespace ZaldeVio.Framework.Persistence
{
  public interface IRavenRecovery
  {
    void CheckAndRepair(string dataDirectory);
    void CheckAndRepair(string dataDirectory, string databaseName);
    void UnloadAndRepair(Guid pluginId);
  }
}
