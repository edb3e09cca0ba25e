/*
 * Creates a RavenDB document store client for a server URL and an optional default database.
 */
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
  public interface IDocumentStoreFactory
  {
    IDocumentStore CreateDatabaseClient(string url, string defaultDatabase = null);
  }
}
