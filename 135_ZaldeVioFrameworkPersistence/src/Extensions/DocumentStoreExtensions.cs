/*
 * Fluent helpers for setting up and maintaining a RavenDB document store; every method except Copy
 * runs its commands and returns the same store, so calls can be chained. Indexes come from two
 * sources. One is PersistenceIndexDefinition subclasses found by reflection and wrapped in
 * PluginIndexCreationTask. The other is Entity-marked types whose Indexed members CreateIndexMap
 * turns into map text. Copy streams documents from one database into another, splitting them into
 * batches with InBatchesOf from the enumerator extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using ZaldeVio.Framework.Exceptions.Persistence;
using ZaldeVio.Framework.Logging;
using Raven.Abstractions.Data;
using Raven.Abstractions.Exceptions;
using Raven.Abstractions.Indexing;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Indexes;
using Raven.Client.Listeners;
using Raven.Json.Linq;
using StringExtensions = ZaldeVio.Framework.StringExtensions;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class DocumentStoreExtensions
    {
        /// <summary>
        /// Both templates are filled through Fmt with the store's Identifier; the index message
        /// takes the index name first.
        /// </summary>
        private const string CannotBeReachedMessage = "Database cannot be reached using store identified by '{0}'.";

        private const string FailedToCreateIndexMessage = "Unable to create index named '{0}' on database identified by {1}.";

        public static DocumentStore InitializeWithoutCreatingDatabase(this DocumentStore documentStore)
        {
            var databaseName = documentStore.DefaultDatabase;
            // Setting the default database to NULL prevents the embedded RavenDB instance from creating the database if it does not exist
            documentStore.DefaultDatabase = null; 
            documentStore.Initialize();
            // The configured name is restored after Initialize, so sessions and commands opened
            // later still default to that database even though initialization ran without it.
            documentStore.DefaultDatabase = databaseName;
            return documentStore;
        }

        public static IDocumentStore EnsureDatabaseServerCanBeReached(this IDocumentStore documentStore)
        {
            try
            {
                // This statement might seem a bit weird, but it has to be this way.
                // The verification of the URL connection does not happen until the commands are returned for the desired DB.
                // So before calling GetBuildNumber() the call to get the commands for the System (which we know exists) needs happen first
                documentStore.DatabaseCommands.ForSystemDatabase().GetBuildNumber();
            }
            catch (Exception exception)
            {
                // Any failure of the probe, whatever its type, is rethrown as
                // DatabaseCannotBeReachedException naming the store's Identifier, with the
                // original kept as the inner exception.
                throw new DatabaseCannotBeReachedException(CannotBeReachedMessage.Fmt(documentStore.Identifier), exception);
            }

            return documentStore;
        }

        public static IDocumentStore WaitUntilDatabaseLoads(this IDocumentStore documentStore, TimeSpan timeout)
        {
            // The store's Identifier is passed as the name of the database to wait for, using the
            // store's default command target.
            documentStore.DatabaseCommands.WaitUntilDatabaseLoads(documentStore.Identifier, timeout);
            return documentStore;
        }

        public static IDocumentStore WaitUntilDatabaseLoads(this IDocumentStore documentStore, string databaseName, TimeSpan timeout)
        {
            // The commands are switched to the named database first, so the wait runs against that
            // database rather than the store's default.
            documentStore.DatabaseCommands
                         .ForDatabase(databaseName)
                         .WaitUntilDatabaseLoads(databaseName, timeout);
            return documentStore;
        }

        public static IDocumentStore WithDatabase(this IDocumentStore documentStore, DatabaseDocument databaseDocument)
        {
            // Creation is left to CreateDatabaseIfPossible with the given document; the store is
            // returned in either case.
            documentStore.DatabaseCommands.CreateDatabaseIfPossible(databaseDocument);
            return documentStore;
        }
        
        public static IDocumentStore WithoutDatabase(this IDocumentStore documentStore, string databaseName, bool hardDelete = true)
        {
            documentStore.DatabaseCommands.DeleteDatabase(databaseName, hardDelete);
            return documentStore;
        }

        public static IDocumentStore WithEnabledDatabase(this IDocumentStore documentStore, string databaseName)
        {
            documentStore.DatabaseCommands.EnableDatabase(databaseName);
            return documentStore;
        }

        public static IDocumentStore WithDisabledDatabase(this IDocumentStore documentStore, string databaseName)
        {
            documentStore.DatabaseCommands.DisableDatabase(databaseName);
            return documentStore;
        }

        /// <summary>
        /// Creates a single index from a creation task, optionally replacing an existing one, and
        /// returns the store so further index calls can be chained.
        /// </summary>
        public static IDocumentStore WithIndex(this IDocumentStore documentStore, AbstractIndexCreationTask creationTask, bool overwrite = false, ILogger logger = null)
        {
            // Only IndexCompilationException is caught. It is logged at debug level, through
            // EmptyLogger when no logger is given, and the store is returned as if the index had
            // been created; other exceptions propagate.
            try
            {
                // With overwrite false, an index already stored under the task's name is left
                // untouched; a null from GetIndex means it does not exist yet.
                if (overwrite || documentStore.DatabaseCommands.GetIndex(creationTask.IndexName) == null)
                {
                    creationTask.Execute(documentStore);
                }
            }
            catch (IndexCompilationException exception)
            {
                (logger ?? EmptyLogger.Instance).WriteDebug(FailedToCreateIndexMessage.Fmt(creationTask.IndexName, documentStore.Identifier), exception);
            }

            return documentStore;
        }

        public static IDocumentStore WithIndexesFrom(this IDocumentStore documentStore, Assembly assembly)
        {
            // Every concrete, closed type assignable to PersistenceIndexDefinition is instantiated,
            // including nonpublic ones; abstract and open generic types are skipped.
            var creationTasks = assembly.GetTypes()
                                        .Where(IsPersistenceIndexDefinition)
                                        .Select(ToIndexDefinitionInstance)
                                        .Select(ToIndexCreationTask);

            // Passing overwrite: true re-executes every discovered index on each call. No logger
            // is passed, so compilation failures go to EmptyLogger.
            foreach (var creationTask in creationTasks)
            {
                documentStore.WithIndex(creationTask, overwrite: true);
            }

            return documentStore;
        }
        
        public static IDocumentStore WithAttributeIndexesFrom(this IDocumentStore documentStore, Assembly assembly)
        {
            var entityTypes = assembly.GetTypes().Where(IsDecoratedWithEntityAttribute);
            foreach (var entityType in entityTypes)
            {
                // Public instance fields are collected together with public and nonpublic instance
                // properties marked Indexed. Sorting the names keeps the generated map text the
                // same between runs, so the comparison below does not rebuild an unchanged index.
                var indexedFieldMemberNames =
                    entityType.GetFields(BindingFlags.Public | BindingFlags.Instance)
                              .Where(IsDecoratedWithIndexedAttribute)
                              .Select(ToMemberName)
                              .Concat(entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic)
                                                .Where(IsDecoratedWithIndexedAttribute)
                                                .Select(ToMemberName))
                              .OrderBy(s => s)
                              .ToArray();

                // Entity types with no Indexed members get no index.
                if (indexedFieldMemberNames.Length == 0) continue;

                var entityName = DocumentConvention.DefaultTypeTagName(entityType);
                // For a type whose tag name is Orders, with Indexed members Total and Customer,
                // the map reads docs.Orders.Select(entity => new { Customer = entity.Customer,
                // Total = entity.Total, }) with one member per line, and the index is named
                // Orders/FromAttributes.
                var mapExpression = CreateIndexMap(entityName, indexedFieldMemberNames);

                var autoIndexName = entityName + "/FromAttributes";
                var indexDefinition = new IndexDefinition {Map = mapExpression};
                var existingIndexDefinition = documentStore.DatabaseCommands.GetIndex(autoIndexName);

                // The index is rebuilt only when it is missing or its stored Map text differs;
                // deleting first means PutIndex writes to a free name.
                if (existingIndexDefinition == null || existingIndexDefinition.Map != indexDefinition.Map)
                {
                    documentStore.DatabaseCommands.DeleteIndex(autoIndexName);
                    documentStore.DatabaseCommands.PutIndex(autoIndexName, indexDefinition);
                }
            }

            return documentStore;
        }

        public static DocumentStore WithConflictListener(this DocumentStore documentStore, IDocumentConflictListener listener)
        {
            documentStore.RegisterListener(listener);
            return documentStore;
        }
        
        public static void Copy(this IDocumentStore documentStore, string source, string destination)
        {
            // Every document of the source database is streamed from Etag.Empty, that is from the
            // start, within one session.
            using (var session = documentStore.OpenSession(source))
            using (var enumerator = session.Advanced.Stream<RavenJObject>(Etag.Empty))
            {
                // InBatchesOf shares the stream enumerator between batches, so each batch must be
                // read to its end by the inner loop before the next is requested. Batches hold up
                // to 1024 documents.
                foreach (var batch in enumerator.InBatchesOf(1024))
                {
                    // A new bulk insert to the destination is opened and disposed for each batch.
                    using (var bulkInsert = documentStore.BulkInsert(destination))
                    {
                        foreach (var item in batch.Where(DocumentShouldBeCopied))
                        {
                            bulkInsert.StoreStream(item);
                        }
                    }
                }
            }
        }

        private static bool DocumentShouldBeCopied<T>(StreamResult<T> streamResult)
        {
            // Keys starting with Raven/ are skipped, so only documents outside that prefix are
            // copied.
            return !streamResult.Key.StartsWith("Raven/");
        }

        private static bool IsPersistenceIndexDefinition(Type type)
        {
            // Abstract types and open generic types are rejected because Activator.CreateInstance
            // cannot construct them.
            return typeof (PersistenceIndexDefinition).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
        }

        private static bool IsDecoratedWithEntityAttribute(Type type)
        {
            // With inherit: false, only attributes placed on the type itself count, not ones on a
            // base class.
            return type.GetCustomAttributes(typeof(EntityAttribute), inherit: false).Length > 0;
        }

        private static bool IsDecoratedWithIndexedAttribute(MemberInfo memberInfo)
        {
            return memberInfo.GetCustomAttributes(typeof(IndexedAttribute), inherit: false).Length > 0;
        }

        private static string ToMemberName(MemberInfo memberInfo)
        {
            return memberInfo.Name;
        }

        private static PersistenceIndexDefinition ToIndexDefinitionInstance(Type type)
        {
            // With nonPublic: true, a private or protected parameterless constructor can be used.
            return (PersistenceIndexDefinition) Activator.CreateInstance(type, nonPublic: true);
        }

        private static AbstractIndexCreationTask ToIndexCreationTask(PersistenceIndexDefinition definition)
        {
            var indexName = definition.GetIndexName();
            // PluginIndexCreationTask is closed over the definition's document and reduce-result
            // types, and its constructor taking the definition and the index name is called.
            return (AbstractIndexCreationTask) Activator.CreateInstance(typeof (PluginIndexCreationTask<,>).MakeGenericType(definition.IndexDocumentType, definition.IndexReduceResultType), definition, indexName);
        }

        private static string CreateIndexMap(string entityName, IEnumerable<string> fieldNames)
        {
            var stringBuilder = new StringBuilder();
            // The doubled braces put a literal { through the format call; every field line ends
            // with a comma, the last one included.
            stringBuilder.AppendLine("docs.{0}.Select(entity => new {{".Fmt(entityName));
            foreach (var fieldName in fieldNames)
            {
                stringBuilder.AppendLine("    {0} = entity.{0},".Fmt(fieldName));
            }

            stringBuilder.Append("})");
            return stringBuilder.ToString();
        }
    }
}
