using System.ComponentModel.Composition;
using Raven.Client;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.Network;

namespace ZaldeVio.Framework.Persistence
{
    /// <summary>
    /// Makes the client of a remote instance's database server, at the URL its announcement gives
    /// (DatabaseConventions.DatabaseUrl).
    /// </summary>
    [Export(typeof(IRemoteInstancePeristenceFactory))]
    public class RemoteInstancePersistenceFactory : IRemoteInstancePeristenceFactory
    {
        [Import]
        internal IDocumentStoreFactory DocumentStoreFactory { get; set; }

        public IRemoteInstancePersistence CreateAndInitializeRemoteClient(RemoteInstance remoteInstance)
        {
            var documentStore = DocumentStoreFactory.CreateDatabaseClient(DatabaseConventions.DatabaseUrl(remoteInstance), null).Initialize();
            return new RemoteInstancePersistence(remoteInstance.InstanceName, documentStore);
        }
    }

    /// <summary>
    /// Sessions on the databases of a remote instance; disposing it releases the client.
    /// </summary>
    public class RemoteInstancePersistence : IRemoteInstancePersistence
    {
        private readonly IDocumentStore _documentStore;

        public RemoteInstancePersistence(string remoteInstanceName, IDocumentStore documentStore)
        {
            RemoteInstanceName = remoteInstanceName;
            _documentStore = documentStore;
        }

        public string RemoteInstanceName { get; }

        public IPersistenceDbCommands DbCommands => new DatabaseCommandsWrapper(_documentStore);

        public IPersistenceSession OpenSession(string database)
        {
            return new DocumentSessionWrapper(_documentStore.OpenSession(database));
        }

        public IAsyncPersistenceSession OpenAsyncSession(string database)
        {
            return new AsyncDocumentSessionWrapper(_documentStore.OpenAsyncSession(database));
        }

        public void Dispose()
        {
            _documentStore.Dispose();
        }
    }
}
