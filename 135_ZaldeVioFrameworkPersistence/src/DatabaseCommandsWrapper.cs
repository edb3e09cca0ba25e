/*
 * Runs database-level commands against a Raven document store: dropping every document of one
 * type, checking whether a database exists, listing database names and reading a database's id.
 * Each public operation runs inside one of the SafelyExecute helpers, which hand any exception to
 * the plugin recovery object and then rethrow it unchanged. Collection drops first wait for the
 * entity-name index to catch up, then delete through that same index.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Ionic.Zip;

    using ZaldeVio.Framework.InternalServices;

    using Raven.Client;
    using Raven.Client.Connection;
    using Raven.Abstractions.Data;
    using Raven.Client.Linq;
    using Raven.Json.Linq;

    internal class DatabaseCommandsWrapper : IPersistenceDbCommands
    {
        private readonly IDocumentStore _store;
        private readonly IPluginRavenRecovery _pluginRavenRecovery;

        /// <summary>
        /// Built-in Raven index that maps each document to its entity tag; both the staleness wait
        /// and the collection delete query it.
        /// </summary>
        private const string DocumentsIndex = "Raven/DocumentsByEntityName";

        /// <summary>
        /// Without a recovery object, the shared NullablePluginRavenRecovery instance is used, so
        /// the SafelyExecute helpers always have one to call.
        /// </summary>
        public DatabaseCommandsWrapper(IDocumentStore store)
            : this(store, NullablePluginRavenRecovery.Instance)
        {
        }

        public DatabaseCommandsWrapper(IDocumentStore store, IPluginRavenRecovery pluginRavenRecovery)
        {
            _store = store;
            _pluginRavenRecovery = pluginRavenRecovery;
        }

        public void DropCollection<TDocument>()
        {
            SafelyExecuteDatabaseCommandsOperation(
                () =>
                {
                    // Waiting until the index is current as of now lets the delete below reach
                    // documents stored just before this call.
                    WaitIndexing(DocumentsIndex);

                    InternalDropCollection<TDocument>()
                        .WaitForCompletion();
                });
        }

        public Task DropCollectionAsync<TDocument>()
        {
            return SafelyExecuteDatabaseCommandsOperationAsync(
                async () =>
                    {
                        await WaitIndexingAsync(DocumentsIndex);

                        await InternalDropCollection<TDocument>()
                            .WaitForCompletionAsync();
                    });
        }

        public bool DatabaseExists(string databaseName)
        {
            return SafelyExecuteDatabaseCommandsOperation(
                () =>
                    {
                        // For "Sales" the key is "Raven/Databases/Sales"; a non-null Head result
                        // from the system database means that document, and so the database,
                        // exists.
                        var docKey = "Raven/Databases/" + databaseName;

                        return _store.DatabaseCommands.ForSystemDatabase().Head(docKey) != null;
                    });
        }

        public IEnumerable<string> GetAllDatabaseNames()
        {
            return SafelyExecuteDatabaseCommandsOperation(() => InternalGetAllDatabaseNames());
        }

        public Guid GetDatabaseId(string databaseName)
        {
            return SafelyExecuteDatabaseCommandsOperation(
                () =>
                    {
                        return _store.DatabaseCommands.ForDatabase(databaseName).GetStatistics().DatabaseId;
                    });
        }

        private void WaitIndexing(string indexName)
        {
            // Blocks by running an empty query (Take(0)) that only returns once the index is not
            // stale as of now; the result itself is discarded.
            using (var session = _store.OpenSession())
            {
                var query = session.Query<RavenJObject>(indexName)
                    .Customize(e => e.WaitForNonStaleResultsAsOfNow())
                    .Take(0).Any();
            }
        }

        private Task WaitIndexingAsync(string indexName)
        {
            using (var session = _store.OpenAsyncSession())
            {
                var query = session.Query<RavenJObject>(indexName)
                    .Customize(e => e.WaitForNonStaleResultsAsOfNow())
                    .Take(0).AnyAsync();

                return query;
            }
        }

        /// <summary>
        /// Yields names lazily, fetching 1024 per request as enumeration proceeds; paging stops
        /// after the first page shorter than 1024, so 2048 names take three requests, the last
        /// returning none.
        /// </summary>
        private IEnumerable<string> InternalGetAllDatabaseNames()
        {
            var start = 0;
            string[] result;
            const int Step = 1024;
            do
            {
                result = _store.DatabaseCommands.ForSystemDatabase().GetDatabaseNames(Step, start);

                foreach (var r in result)
                {
                    yield return r;
                }

                start += Step;
            }
            while (result.Length >= Step);
        }

        private Operation InternalDropCollection<TDocument>()
        {
            var tag = _store.Conventions.GetTypeTagName(typeof(TDocument));

            // Deletes every indexed document whose Tag equals the type's tag from the store
            // conventions, and returns the server-side operation for the caller to wait on.
            return _store.DatabaseCommands.DeleteByIndex(DocumentsIndex, new IndexQuery { Query = "Tag:" + tag }, true);
        }

        private void SafelyExecuteDatabaseCommandsOperation(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                _pluginRavenRecovery.UnloadAndRepairIfCorrupted(exception);

                // The bare throw rethrows the original exception with its stack after the recovery
                // object has seen it.
                throw;
            }
        }

        private T SafelyExecuteDatabaseCommandsOperation<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Exception exception)
            {
                _pluginRavenRecovery.UnloadAndRepairIfCorrupted(exception);

                throw;
            }
        }

        private async Task SafelyExecuteDatabaseCommandsOperationAsync(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception exception)
            {
                _pluginRavenRecovery.UnloadAndRepairIfCorrupted(exception);

                throw;
            }
        }
    }
}
