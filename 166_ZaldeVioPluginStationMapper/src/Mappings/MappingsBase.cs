/*
 * Stores mappings in a document session under a per-type prefix plus an id normalized by the
 * subclass. Each call opens its own session, and writes are committed with SaveChangesAsync before
 * the session is disposed. Persistence must be imported before any method is called.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Mappings
{
    /// <summary>
    ///     Implements basic mapping functionality.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys being mapped.</typeparam>
    /// <typeparam name="TMapping">An implementation of <see cref="IMapping" />.</typeparam>
    public abstract class MappingsBase<TKey, TMapping> : IMappings<TKey, TMapping>
        where TMapping : IMapping
    {
        private static readonly string Prefix = "{0}{1}s/".Fmt(typeof(TKey).Name, typeof(TMapping).Name);

        /// <summary>
        ///     The persistence.
        /// </summary>
        [Import]
        public IPersistence Persistence { get; set; }

        /// <inheritdoc />
        public abstract string ToId(TKey key);

        /// <inheritdoc />
        public async Task CreateAsync(TKey key, TMapping mapping)
        {
            var id = ToId(key);
            using (var session = Persistence.OpenAsyncSession())
            {
                // The caller's mapping object is changed so that its Id matches the normalized key
                // it is stored under.
                mapping.Id = id;
                await session.StoreAsync(mapping, Prefix + id);
                await session.SaveChangesAsync();
            }
        }

        /// <inheritdoc />
        public async Task<TMapping> ReadAsync(TKey key)
        {
            var id = ToId(key);
            using (var session = Persistence.OpenAsyncSession())
            {
                return await session.LoadAsync<TMapping>(Prefix + id);
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<TMapping>> ReadAllAsync()
        {
            using (var session = Persistence.OpenAsyncSession())
            {
                // The prefix query starts at index 0 and returns at most 1024 documents.
                return await session.LoadStartingWithAsync<TMapping>(Prefix, 0, 1024, null);
            }
        }

        /// <inheritdoc />
        public async Task DeleteAsync(TKey key)
        {
            var id = ToId(key);
            using (var session = Persistence.OpenAsyncSession())
            {
                // Deletes by id, so the document is not loaded first.
                session.DeleteById(Prefix + id);
                await session.SaveChangesAsync();
            }
        }

        /// <inheritdoc />
        public async Task DeleteAllAsync()
        {
            using (var session = Persistence.OpenAsyncSession())
            {
                var all =
                    await
                        session.LoadStartingWithAsync<TMapping>(Prefix, 0, 1024, null);
                // Only the mappings that the query loaded are deleted, so at most 1024 per call;
                // ToArray takes a snapshot before the deletes.
                foreach (var mapping in all.ToArray())
                    session.Delete(mapping);
                await session.SaveChangesAsync();
            }
        }
    }
}
