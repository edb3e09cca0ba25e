/*
 * Disposable synchronous session: LINQ and map-reduce queries, index search, storing, deleting,
 * loading by id, by ids or by key prefix, and SaveChanges.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;
    using System.Collections.Generic;

    public interface IPersistenceSession : IDisposable
    {
        ISyncAdvancedSessionOperations Advanced { get; }

        IPersistenceQueryable<T> Query<T>();

        IPersistenceQueryable<TReduceResult> QueryMapReduce<T, TReduceResult>(
            PersistenceIndexDefinition<T, TReduceResult> indexDefinition);

        /// <summary>
        /// Search takes a single-type index definition, while QueryMapReduce takes the two-type
        /// one.
        /// </summary>
        IPersistenceQueryable<T> Search<T>(PersistenceIndexDefinition<T> indexDefinition);

        void Store(object entity);

        void Store(object entity, string id);

        void Delete<T>(T entity);

        void DeleteById(string id);

        T Load<T>(string id);

        T[] Load<T>(IEnumerable<string> ids);

        /// <summary>
        /// Paging defaults to start 0 and pageSize 25; matches and exclude default to null.
        /// </summary>
        T[] LoadStartingWith<T>(string keyPrefix, string matches = null, int start = 0, int pageSize = 25,
            string exclude = null);

        void SaveChanges();
    }
}
