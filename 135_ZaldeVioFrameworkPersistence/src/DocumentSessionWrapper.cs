/*
 * Adapts a Raven document session to the framework's persistence-session interfaces by forwarding
 * each query, load, store, delete and save call to the wrapped session. Each forwarded call runs
 * through the base class helpers RavenCall or RavenCallFunc. One advanced-operations wrapper is
 * built in the constructor and returned by both Advanced and ExtendedAdvanced.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System.Collections.Generic;
    using Raven.Abstractions.Commands;
    using Raven.Client;
    using Extensions;

    public class DocumentSessionWrapper : DocumentSessionWrapperBase, IPersistenceSession, IExtendedPersistenceSession
    {
        private readonly IDocumentSession _ravenSession;
        private readonly ISyncAdvancedSessionOperation _syncAdvancedSessionOperation;
        private readonly SyncAdvancedSessionOperationsWrapper _syncAdvancedSessionOperationsWrapper;

        /// <summary>
        /// ravenSession must not be null, because its Advanced property is read here at once; that
        /// value is kept both raw, for Defer and LoadStartingWith, and wrapped, for the public
        /// advanced properties.
        /// </summary>
        public DocumentSessionWrapper(IDocumentSession ravenSession)
        {
            _ravenSession = ravenSession;
            _syncAdvancedSessionOperation = _ravenSession.Advanced;
            _syncAdvancedSessionOperationsWrapper = new SyncAdvancedSessionOperationsWrapper(_syncAdvancedSessionOperation);
        }

        public IExtendedAdvancedSessionOperations ExtendedAdvanced => _syncAdvancedSessionOperationsWrapper;

        public ISyncAdvancedSessionOperations Advanced => _syncAdvancedSessionOperationsWrapper;

        /// <summary>
        /// Disposing the Raven session is skipped when it is null, but ResolveExceptionMonitoring
        /// from the base class runs in either case.
        /// </summary>
        public void Dispose()
        {
            if (_ravenSession != null)
            {
                RavenCall(_ravenSession.Dispose);
            }

            ResolveExceptionMonitoring();
        }

        public IPersistenceQueryable<T> Query<T>()
        {
            return RavenCallFunc(() => new PersistenceQueryable<T>(_ravenSession.Query<T>()));
        }

        /// <summary>
        /// The query targets the index by the name the definition reports and is flagged as
        /// map-reduce, so results are typed as TReduceResult rather than T.
        /// </summary>
        public IPersistenceQueryable<TReduceResult> QueryMapReduce<T, TReduceResult>(PersistenceIndexDefinition<T, TReduceResult> indexDefinition)
        {
            var indexName = indexDefinition.GetIndexName();

            return RavenCallFunc(() => new PersistenceQueryable<TReduceResult>(_ravenSession.Query<TReduceResult>(indexName, isMapReduce: true)));
        }
        public IPersistenceQueryable<T> Search<T>(PersistenceIndexDefinition<T> indexDefinition)
        {
            var indexName = indexDefinition.GetIndexName();

            return RavenCallFunc(() => new PersistenceQueryable<T>(_ravenSession.Query<T>(indexName, isMapReduce: false)));
        }

        public void Store(object entity)
        {
            // Casting to dynamic makes the Store overload be chosen at run time from the entity's
            // actual type instead of object.
            RavenCall(() => _ravenSession.Store((dynamic)entity));
        }

        public void Store(object entity, string id)
        {
            RavenCall(() => _ravenSession.Store((dynamic)entity, id));
        }

        public void Delete<T>(T entity)
        {
            RavenCall(() => _ravenSession.Delete(entity));
        }

        public void DeleteById(string id)
        {
            // Deletion by key is added as a DeleteCommandData to the session's deferred commands,
            // so no entity has to be loaded first.
            RavenCall(() => _syncAdvancedSessionOperation.Defer(new ICommandData[] {new DeleteCommandData {Key = id}}));
        }

        public T Load<T>(string id)
        {
            return RavenCallFunc(() => _ravenSession.Load<T>(id));
        }

        public T[] Load<T>(IEnumerable<string> ids)
        {
            return RavenCallFunc(() => _ravenSession.Load<T>(ids));
        }

        /// <summary>
        /// With the defaults this returns the first 25 documents whose keys start with keyPrefix;
        /// start 25 with pageSize 25 would give the second page.
        /// </summary>
        public T[] LoadStartingWith<T>(string keyPrefix, string matches = null, int start = 0, int pageSize = 25, string exclude = null)
        {
            return RavenCallFunc(() => _syncAdvancedSessionOperation.LoadStartingWith<T>(keyPrefix, matches, start, pageSize, exclude));
        }

        public void SaveChanges()
        {
            RavenCall(() => _ravenSession.SaveChanges());
        }
    }
}
