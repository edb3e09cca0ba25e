/*
 * Extends IPersistence with plain, extended and async sessions opened against a named database,
 * and exposes the underlying RavenDB document store.
 */
using ZaldeVio.Framework.InternalServices;
using Raven.Client;

namespace ZaldeVio.Framework.Persistence
{
  public interface IExtendedPersistence: IPersistence
  {
    IPersistenceSession OpenSession(string database);
    IExtendedPersistenceSession OpenExtendedSession(string database);

    IAsyncPersistenceSession OpenAsyncSession(string database);

    IDocumentStore DocumentStore { get; }
  }
}
