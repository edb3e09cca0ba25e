namespace ZaldeVio.Plugin.SystemMonitor.Services
{
  /// <summary>
  /// Represents a service that allows the exportation of monitoring information.
  /// </summary>
  public interface IDataExporter
  {
    /// <summary>
    /// Retrieves and serializes data for the current instance of the application.
    /// </summary>
    /// <param name="fullStats">
    /// Determines whether the whole monitoring protocol data should be returned.
    /// If <c>false</c>, only the latest statistics are exported.
    /// </param>
    /// <returns>A serialized representation of the data of the specified scope.</returns>
    string ExportFromCurrentInstance(bool fullStats);

    /// <summary>
    /// Retrieves and serializes data for all known instance of the application.
    /// </summary>
    /// <param name="fullStats">
    /// Determines whether the whole monitoring protocol data should be returned.
    /// If <c>false</c>, only the latest statistics are exported.
    /// </param>
    /// <returns>A serialized representation of the data of the specified scope.</returns>
    string ExportFromAllKnownInstances(bool fullStats);
  }
}
