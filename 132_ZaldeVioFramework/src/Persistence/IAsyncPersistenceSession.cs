/*
 * Disposable async session: queries, async store and load, and SaveChangesAsync; unlike the sync
 * session it has no Search and no matches filter on prefix loads.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IAsyncPersistenceSession : IDisposable
    {
        IAsyncAdvancedSessionOperations Advanced { get; }

        IPersistenceQueryable<T> Query<T>();

        IPersistenceQueryable<TReduceResult> QueryMapReduce<T, TReduceResult>(
            PersistenceIndexDefinition<T, TReduceResult> indexDefinition);

        Task StoreAsync(object entity);

        Task StoreAsync(object entity, string id);

        /// <summary>
        /// Delete and DeleteById stay synchronous here.
        /// </summary>
        void Delete<T>(T entity);

        void DeleteById(string id);

        Task<T> LoadAsync<T>(string id);

        Task<T[]> LoadAsync<T>(IEnumerable<string> ids);

        /// <summary>
        /// Paging defaults to pageSize 25 from start 0; the third page starts at 50.
        /// </summary>
        Task<IEnumerable<T>> LoadStartingWithAsync<T>(string keyPrefix, int start = 0, int pageSize = 25,
            string exclude = null);

        Task SaveChangesAsync();
    }
}
