namespace ZaldeVio.Framework.Persistence
{
  public interface IPersistenceReplicator
  {
    /// <summary>
    ///   Replicates given entity to all configured remote nodes
    /// </summary>
    /// <param name="databaseName">Name of the database</param>
    /// <param name="assemblyFile">Assembly name and path to the assembly file</param>
    /// <param name="nodeName">The source name</param>
    void ReplicateToAllRemoteInstances(string databaseName, string assemblyFile, string nodeName);
  }
}
