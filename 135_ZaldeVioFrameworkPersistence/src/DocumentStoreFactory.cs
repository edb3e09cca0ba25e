/*
 * Exports IDocumentStoreFactory through MEF and creates document stores by delegating to
 * DatabaseConventions.CreateDatabaseClient, so every store gets the same URL and conventions
 * setup.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System.ComponentModel.Composition;

    [Export(typeof(IDocumentStoreFactory))]
    public class DocumentStoreFactory : IDocumentStoreFactory
    {
        public Raven.Client.IDocumentStore CreateDatabaseClient(string url, string defaultDatabase)
        {
            return DatabaseConventions.CreateDatabaseClient(url, defaultDatabase);
        }
    }
}
