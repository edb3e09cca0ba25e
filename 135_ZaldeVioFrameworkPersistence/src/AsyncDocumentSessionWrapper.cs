/*
 * Implements the framework's async persistence session over a Raven async document session,
 * passing every operation through the base class's RavenCall helpers. The constructor reads the
 * session's Advanced operations once; they are used directly for prefix loads and deferred
 * deletes, and wrapped for the public Advanced property. Stores, deletes and deferred commands
 * stay in the Raven session until SaveChangesAsync sends them. Dispose closes the session and then
 * calls ResolveExceptionMonitoring.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using ZaldeVio.Framework.Persistence.Extensions;

    using Raven.Abstractions.Commands;
    using Raven.Client;

    public class AsyncDocumentSessionWrapper : DocumentSessionWrapperBase, IAsyncPersistenceSession
    {
        private readonly IAsyncDocumentSession _ravenSession;
        private readonly Raven.Client.IAsyncAdvancedSessionOperations _asyncAdvancedSessionOperations;
        private readonly AsyncAdvancedSessionOperationsWrapper _asyncAdvancedSessionOperationsWrapper;

        public AsyncDocumentSessionWrapper(IAsyncDocumentSession ravenSession)
        {
            _ravenSession = ravenSession;
            // Read once here so every call and the Advanced property share the same Raven
            // advanced-operations object.
            _asyncAdvancedSessionOperations = _ravenSession.Advanced;
            _asyncAdvancedSessionOperationsWrapper = new AsyncAdvancedSessionOperationsWrapper(_asyncAdvancedSessionOperations);
        }

        public IAsyncAdvancedSessionOperations Advanced
        {
            get { return _asyncAdvancedSessionOperationsWrapper; }
        }

        public IPersistenceQueryable<T> Query<T>()
        {
            return RavenCallFunc(() => new PersistenceQueryable<T>(_ravenSession.Query<T>()));
        }

        public IPersistenceQueryable<TReduceResult> QueryMapReduce<T, TReduceResult>(PersistenceIndexDefinition<T, TReduceResult> indexDefinition)
        {
            // Querying the index under the name the definition reports, with isMapReduce set,
            // yields reduce results typed as TReduceResult.
            var indexName = indexDefinition.GetIndexName();

            return RavenCallFunc(() => new PersistenceQueryable<TReduceResult>(_ravenSession.Query<TReduceResult>(indexName, isMapReduce: true)));
        }

        public Task StoreAsync(object entity)
        {
            // The dynamic cast makes Raven's StoreAsync resolve its overload against the entity's
            // runtime type rather than against object.
            return RavenCallAsync(() => _ravenSession.StoreAsync((dynamic)entity));
        }

        public Task StoreAsync(object entity, string id)
        {
            return RavenCallAsync(() => _ravenSession.StoreAsync((dynamic)entity, id));
        }

        public Task<IEnumerable<T>> LoadStartingWithAsync<T>(string keyPrefix, int start = 0, int pageSize = 25, string exclude = null)
        {
            return RavenCallFuncAsync(() => _asyncAdvancedSessionOperations.LoadStartingWithAsync<T>(keyPrefix, start, pageSize, exclude));
        }

        public Task SaveChangesAsync()
        {
            return RavenCallAsync(() => _ravenSession.SaveChangesAsync());
        }

        public void Delete<T>(T entity)
        {
            RavenCall(() => _ravenSession.Delete(entity));
        }

        public void DeleteById(string id)
        {
            // Deletes by key without loading the document: the delete command is deferred and only
            // sent with the next SaveChangesAsync.
            RavenCall(() => _asyncAdvancedSessionOperations.Defer(new DeleteCommandData { Key = id }));
        }

        public Task<T> LoadAsync<T>(string id)
        {
            return RavenCallFuncAsync(() => _ravenSession.LoadAsync<T>(id));
        }

        public Task<T[]> LoadAsync<T>(IEnumerable<string> ids)
        {
            return RavenCallFuncAsync(() => _ravenSession.LoadAsync<T>(ids));
        }

        public void Dispose()
        {
            if (_ravenSession != null)
            {
                RavenCall(_ravenSession.Dispose);
            }

            // ResolveExceptionMonitoring runs even when there is no session to dispose.
            ResolveExceptionMonitoring();
        }
    }
}
