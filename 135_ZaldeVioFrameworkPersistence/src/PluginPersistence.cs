/*
 * Opens and prepares a plugin's RavenDB database lazily, on the first use of the document store.
 * That first use connects to the server and finishes any interrupted encryption migration.
 * Otherwise it creates the database, or loads it; if the database's encryption bundle no longer
 * matches the plugin's encryption attribute, it migrates the data through a "-Migration" copy that
 * is disabled, moved into the original folder and re-registered under the original name. It then
 * registers indexes found in the plugin assembly. Sessions are wrapped so that faults from their
 * exception monitoring reach PluginRavenRecovery, so PersistenceInfo and PluginRavenRecovery must
 * be set before first use.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Persistence;
using ZaldeVio.Framework.Persistence.Extensions;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Document;
using Raven.Client.Indexes;

namespace ZaldeVio.Framework.Persistence
{
    [Serializable]
    public class PluginPersistence : IPersistence, IPreparable
    {
        /// <summary>
        /// MigrateOrCreateDatabase throws with this text when the encryption state must change on a
        /// remote server, because the migration deletes and moves data folders on the local disk.
        /// </summary>
        private const string MigrationNotSupportedMessage =
            "Migrating from/to encrypted database is not supported when using external database server.";

        /// <summary>
        /// The continuation runs only when the monitoring task faults, not when it succeeds or is
        /// cancelled, and it runs on the completing thread, so HandleTaskFault only sees failed
        /// tasks.
        /// </summary>
        private const TaskContinuationOptions HandleErrorContinuationOptions
            = TaskContinuationOptions.NotOnRanToCompletion
              | TaskContinuationOptions.NotOnCanceled
              | TaskContinuationOptions.ExecuteSynchronously;

        /// <summary>
        /// The paths and the store are resolved on first access rather than in the constructor,
        /// because PersistenceInfo is only assigned as a property after construction.
        /// </summary>
        private readonly Lazy<string> _lazyDatabasesPath;
        private readonly Lazy<string> _lazyOriginalDatabasePath;
        private readonly Lazy<string> _lazyMigrationDatabasePath;
        /// <summary>
        /// Producing this value runs the whole migrate-or-create sequence in
        /// InitializeDocumentStore; Lazy&lt;T&gt; built from a delegate uses
        /// ExecutionAndPublication, so concurrent first callers run it once.
        /// </summary>
        private readonly Lazy<IDocumentStore> _lazyDocumentStore;

        public PluginPersistence(PluginDescriptor pluginDescriptor, IPluginContext pluginContext)
        {
            // The default logger can be replaced later, and database loads wait one minute unless
            // MaximumDatabaseLoadWaitTime is set.
            Logger = Framework.Logging.EmptyLogger.Instance;
            MaximumDatabaseLoadWaitTime = TimeSpan.FromMinutes(1);

            DatabaseName = PluginPersistenceConventions.PluginDatabaseName(pluginDescriptor, pluginContext);
            AssemblyLocation = pluginDescriptor.AssemblyLocation;

            // Encryption is on only when the plugin carries a PersistenceEncryptionAttribute; if
            // it carries several, the first one wins.
            var metadataAttributes = pluginDescriptor.MetaDataAttributes.OfType<PersistenceEncryptionAttribute>();
            PersistenceEncryption = metadataAttributes.FirstOrDefault();

            // For example "N1.Orders" gives "N1.Orders-Migration", whose folder lies beside the
            // original under DatabasesPath.
            MigrationDatabaseName = DatabaseName + "-Migration";

            _lazyDatabasesPath = new Lazy<string>(GetDatabasesPath);
            _lazyOriginalDatabasePath = new Lazy<string>(GetOriginalDatabasePath);
            _lazyMigrationDatabasePath = new Lazy<string>(GetMigrationDatabasePath);
            _lazyDocumentStore = new Lazy<IDocumentStore>(InitializeDocumentStore);
        }

        /// <summary>
        /// Each read builds a new wrapper, and reading it forces store initialization if that has
        /// not happened yet.
        /// </summary>
        public IPersistenceDbCommands DbCommands => new DatabaseCommandsWrapper(DocumentStore, PluginRavenRecovery);

        public ILogger Logger { get; set; }

        public IPluginRavenRecovery PluginRavenRecovery { get; set; }

        public IPersistenceInfo PersistenceInfo { get; set; }

        public Guid PluginId { get; set; }

        public TimeSpan MaximumDatabaseLoadWaitTime { get; set; }

        private string DatabaseName { get; }

        private string MigrationDatabaseName { get; }

        private string AssemblyLocation { get; }

        private PersistenceEncryptionAttribute PersistenceEncryption { get; }

        private bool IsUsingRemoteDatabaseServer => PersistenceInfo.IsUsingRemoteDatabaseServer;

        private string DatabaseServerUrl => PersistenceInfo.DatabaseServerUrl;

        private bool Encrypt => PersistenceEncryption != null;

        private string EncryptionKey => PersistenceEncryption.ToEncryptionKey();

        private Type EncryptionAlgorithmType => PersistenceEncryption.ToEncryptionAlgorithmType();

        private string DatabasesPath => _lazyDatabasesPath.Value;

        private string OriginalDatabasePath => _lazyOriginalDatabasePath.Value;

        private string MigrationDatabasePath => _lazyMigrationDatabasePath.Value;

        private bool MigrationDatabaseFolderExists => Directory.Exists(MigrationDatabasePath);

        private IDocumentStore DocumentStore => _lazyDocumentStore.Value;

        /// <summary>
        /// Starting with a no-op handler lets MigrateOrCreateDatabase raise the event without a
        /// null check.
        /// </summary>
        public event EventHandler OnBeforeMigration = EmptyEventHandler;

        public IPersistenceSession OpenSession()
        {
            var documentSessionWrapper = new DocumentSessionWrapper(DocumentStore.OpenSession());
            // The monitoring task is not awaited; only its faults are picked up, and they are
            // passed to PluginRavenRecovery.
            documentSessionWrapper
                .StartExceptionMonitoringAsync()
                .ContinueWith(HandleTaskFault, HandleErrorContinuationOptions);
            return documentSessionWrapper;
        }

        public IAsyncPersistenceSession OpenAsyncSession()
        {
            var documentSessionWrapper = new AsyncDocumentSessionWrapper(DocumentStore.OpenAsyncSession());
            documentSessionWrapper
                .StartExceptionMonitoringAsync()
                .ContinueWith(HandleTaskFault, HandleErrorContinuationOptions);
            return documentSessionWrapper;
        }

        public void Prepare()
        {
            _lazyDocumentStore.Initialize();
        }

        public void Dispose()
        {
            OnBeforeMigration = null;
            // The store is disposed only if it was created, since reading DocumentStore here would
            // otherwise run the full initialization just to dispose it.
            if (_lazyDocumentStore.IsValueCreated)
            {
                DocumentStore.Dispose();
            }
        }

        /// <summary>
        /// The default store points at the server URL with the plugin database as its default and
        /// does not create that database; MigrateOrCreateDatabase decides creation.
        /// </summary>
        protected virtual IDocumentStore CreateDocumentStore()
        {
            return new DocumentStore
            {
                Url = DatabaseServerUrl,
                Conventions = new PersistenceConventions(),
                DefaultDatabase = DatabaseName,
            }.InitializeWithoutCreatingDatabase();
        }

        private static void EmptyEventHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A 20-character random key is used when the attribute supplies a blank key.
        /// </summary>
        private static string GenerateRandomEncryptionKey()
        {
            using (var rngCryptoServiceProvider = new RNGCryptoServiceProvider())
            {
                return rngCryptoServiceProvider.GenerateRandomString(20);
            }
        }

        private string GetDatabasesPath()
        {
            return PersistenceInfo.DatabasesFolderPath;
        }

        private string GetOriginalDatabasePath()
        {
            return Path.Combine(DatabasesPath, DatabaseName);
        }

        private string GetMigrationDatabasePath()
        {
            return Path.Combine(DatabasesPath, MigrationDatabaseName);
        }

        private string GetEncryptionKey()
        {
            return string.IsNullOrWhiteSpace(EncryptionKey) ? GenerateRandomEncryptionKey() : EncryptionKey;
        }

        /// <summary>
        /// This is the first step of the migration chain: each From* step logs, does one step and
        /// calls the next, in the order create, copy, disable, hard-delete original, move folder,
        /// restore document, delete migration document. ResolvePendingMigration re-enters the chain
        /// midway after an interrupted run.
        /// </summary>
        private IDocumentStore FromCreatingMigrationDatabase(IDocumentStore store, DatabaseDocument databaseDocument)
        {
            // The copy takes every setting of the existing database, then gets encryption
            // according to the attribute, and a data directory derived from its own Id.
            var newDatabaseDocument = new DatabaseDocument { Id = MigrationDatabaseName }
                .WithAllSettingsFrom(databaseDocument)
                .WithConditionalEncryption(Encrypt, EncryptionAlgorithmType, GetEncryptionKey)
                .WithDataDirectoryFromId();

            Logger.Write(LoggingEvents.Persistence.MigratingDatabaseWithRecreation, MigrationDatabaseName);

            // A folder left by an earlier failed attempt is removed so the new database starts
            // empty.
            if (MigrationDatabaseFolderExists)
            {
                Directory.Delete(MigrationDatabasePath, true);
            }
            store.WithDatabase(newDatabaseDocument).WaitUntilDatabaseLoads(MigrationDatabaseName, MaximumDatabaseLoadWaitTime);
            return FromCopyingDocuments(store);
        }

        private IDocumentStore FromCopyingDocuments(IDocumentStore store)
        {
            Logger.Write(LoggingEvents.Persistence.ClonningDocumentsToDatabase, DatabaseName, MigrationDatabaseName);
            store.Copy(DatabaseName, MigrationDatabaseName);
            return FromDisablingMigrationDatabase(store);
        }

        private IDocumentStore FromDisablingMigrationDatabase(IDocumentStore store)
        {
            Logger.Write(LoggingEvents.Persistence.DisablingDatabase, MigrationDatabaseName);
            // Disabling only after the copy makes the Disabled flag the marker
            // ResolvePendingMigration uses to tell a completed copy from a migration that never
            // really started.
            store.WithDisabledDatabase(MigrationDatabaseName);
            return FromHardDeletingOriginalDatabase(store);
        }

        private IDocumentStore FromHardDeletingOriginalDatabase(IDocumentStore store)
        {
            Logger.Write(LoggingEvents.Persistence.HardDeletingDatabase, DatabaseName);
            // Hard-deleting the original also removes its files, which frees its folder for the
            // move.
            store.WithoutDatabase(DatabaseName, hardDelete: true);
            return FromRenamingMigrationDatabase(store);
        }

        private IDocumentStore FromRenamingMigrationDatabase(IDocumentStore store)
        {
            Logger.Write(LoggingEvents.Persistence.RenamingDatabase, MigrationDatabasePath, OriginalDatabasePath);

            // Directory.Move throws if the destination exists, so any folder still at the original
            // path is removed first.
            if (Directory.Exists(OriginalDatabasePath))
            {
                Directory.Delete(OriginalDatabasePath, true);
            }
            Directory.Move(MigrationDatabasePath, OriginalDatabasePath);
            return FromRestoringDatabaseDocument(store);
        }

        private IDocumentStore FromRestoringDatabaseDocument(IDocumentStore store)
        {
            // The migration database's settings, including its encryption, are re-enabled and
            // stored under the original name. The server then opens the moved folder as the
            // original database. The old metadata is kept, and "Id" is stripped from the JSON
            // because the document key carries it.
            var databaseDocument = store.DatabaseCommands.GetDatabaseDocument(MigrationDatabaseName);
            var newDatabaseDocument = databaseDocument.DataAsJson.JsonDeserialization<DatabaseDocument>();
            newDatabaseDocument.Disabled = false;
            newDatabaseDocument.Id = DatabaseName;

            Logger.Write(LoggingEvents.Persistence.RestoringDatabaseDocument, MigrationDatabaseName, DatabaseName);

            store.DatabaseCommands.ForSystemDatabase().Put(DatabaseName.ToRavenDatabaseId(), null,
                newDatabaseDocument.WithDataDirectoryFromId().ToRavenJObject().Without("Id"), databaseDocument.Metadata);

            // This waits on the store's default database, which is DatabaseName.
            store.WaitUntilDatabaseLoads(MaximumDatabaseLoadWaitTime);
            return FromDeletingMigrationDatabase(store);
        }

        private IDocumentStore FromDeletingMigrationDatabase(IDocumentStore store)
        {
            Logger.Write(LoggingEvents.Persistence.DeletingDatabaseDocument, MigrationDatabaseName);
            // Only the migration database's document is deleted here; its folder was already
            // moved.
            store.DatabaseCommands.DeleteDatabaseDocument(MigrationDatabaseName);
            return store;
        }

        /// <summary>
        /// Returns null when no migration is pending or when an unstarted one is rolled back, so
        /// the caller goes on to MigrateOrCreateDatabase. Otherwise it resumes the chain after the
        /// last step that finished and returns the store.
        /// </summary>
        private IDocumentStore ResolvePendingMigration(IDocumentStore store)
        {
            var migrationDatabaseDocument = store.DatabaseCommands.GetDatabaseDocument(MigrationDatabaseName);
            if (migrationDatabaseDocument == null)
            {
                //No migration is pending
                return null;
            }

            var migrationDatasbase = migrationDatabaseDocument.DataAsJson.JsonDeserialization<DatabaseDocument>();
            if (!migrationDatasbase.Disabled)
            {
                //Migration has not yet actually started
                Logger.Write(LoggingEvents.Persistence.RollingBackMigration, DatabaseName);
                store.WithoutDatabase(MigrationDatabaseName, hardDelete: true);
                return null;
            }

            var originalDatabaseDocument = store.DatabaseCommands.GetDatabaseDocument(DatabaseName);
            // A missing original document means the hard delete happened. A migration folder that
            // still exists means the move did not happen; if the folder is gone, only the document
            // restore is left.
            if (originalDatabaseDocument == null)
            {
                //Original database was already deleted
                if (MigrationDatabaseFolderExists)
                {
                    Logger.Write(LoggingEvents.Persistence.ResolvingMigration, DatabaseName);
                    return FromRenamingMigrationDatabase(store);
                }

                Logger.Write(LoggingEvents.Persistence.ResolvingRestoration, DatabaseName);
                return FromRestoringDatabaseDocument(store);
            }

            // Both documents exist, and the copy and disable steps are done.
            if (MigrationDatabaseFolderExists)
            {
                //Migration was already complete, we already have all needed data and the original database is not needed
                Logger.Write(LoggingEvents.Persistence.ResolvingMigrationByDeletingOriginalDatabase, DatabaseName);
                return FromHardDeletingOriginalDatabase(store);
            }

            //Migration was already complete, and we have the original data and the original database, we just need to delete the migration doc database
            Logger.Write(LoggingEvents.Persistence.ResolvingMigrationByDeletingMigrationDatabase, DatabaseName);
            return FromDeletingMigrationDatabase(store);
        }

        private IDocumentStore MigrateOrCreateDatabase(IDocumentStore documentStore)
        {
            var databaseDocument = documentStore.DatabaseCommands.GetDatabaseDocument(DatabaseName);
            // A new database gets the Replication bundle, encryption according to the attribute,
            // and the plugins directory.
            if (databaseDocument == null)
            {
                Logger.Write(
                    LoggingEvents.Persistence.CreatingDatabase,
                    DatabaseName, Encrypt ? "encrypted" : "unencrypted");

                var newDatabaseDocument = new DatabaseDocument { Id = DatabaseName }
                    .WithBundles("Replication")
                    .WithConditionalEncryption(Encrypt, EncryptionAlgorithmType, GetEncryptionKey)
                    .WithDataDirectoryFromId()
                    .WithRavenPluginsDirectory(PersistenceInfo.RavenPluginsDirectory);

                return documentStore.WithDatabase(newDatabaseDocument).WaitUntilDatabaseLoads(MaximumDatabaseLoadWaitTime);
            }

            var existingDatabaseDocument = databaseDocument.DataAsJson.JsonDeserialization<DatabaseDocument>();

            RewriteDatabaseDocumentIfNeeded(documentStore, existingDatabaseDocument);

            documentStore.WaitUntilDatabaseLoads(MaximumDatabaseLoadWaitTime);

            // For example, an attribute is present (Encrypt true) but the existing database has no
            // encryption bundle: this runs the migration to encrypted; if both agree, the database
            // just loads.
            var shouldBeEncrypted = existingDatabaseDocument.HasEncryptionBundle();
            if (Encrypt == shouldBeEncrypted)
            {
                Logger.Write(
                    LoggingEvents.Persistence.LoadingDatabase,
                    DatabaseName, Encrypt ? "encrypted" : "unencrypted");
                return documentStore;
            }

            if (IsUsingRemoteDatabaseServer)
            {
                throw new NotSupportedException(MigrationNotSupportedMessage);
            }

            Logger.Write(
                LoggingEvents.Persistence.MigratingDatabase,
                DatabaseName, Encrypt ? "Encrypting" : "Unencrypting");

            // Subscribers are notified before any data is copied or deleted.
            OnBeforeMigration((this), EventArgs.Empty);

            return FromCreatingMigrationDatabase(documentStore, existingDatabaseDocument);
        }

        private void RewriteDatabaseDocumentIfNeeded(IDocumentStore documentStore, DatabaseDocument databaseDocument)
        {
            // Settings are written back to the server only when the plugins directory setting is
            // missing.
            if (databaseDocument.HasRavenPluginsDirectorySetting())
            {
                return;
            }

            Logger.WriteDebug(
                $"Database Document for {DatabaseName} does not have the required settings. It will be rewritten.");
            databaseDocument.WithRavenPluginsDirectory(PersistenceInfo.RavenPluginsDirectory);
            documentStore.DatabaseCommands.SetDatabaseSettings(DatabaseName, databaseDocument.Settings);
        }

        private IDocumentStore ResolvePendingMigrationOrMigrateOrCreateDatabase(IDocumentStore documentStore)
        {
            // A pending migration takes precedence; ?? falls back to normal create or load when
            // resolution returns null.
            return ResolvePendingMigration(documentStore) ?? MigrateOrCreateDatabase(documentStore);
        }

        private IDocumentStore InitializeDocumentStore()
        {
            // The plugin assembly is loaded from its path so its index definitions can be
            // registered.
            var assembly = Assembly.LoadFile(AssemblyLocation);

            var documentStore = CreateDocumentStore()
                .EnsureDatabaseServerCanBeReached();

            // The by-entity-name index is added without overwriting an existing definition, before
            // the plugin's own indexes.
            return ResolvePendingMigrationOrMigrateOrCreateDatabase(documentStore)
                .WithIndex(new RavenDocumentsByEntityName(),
                    overwrite: false,
                    logger: Logger)
                .WithIndexesFrom(assembly)
                .WithAttributeIndexesFrom(assembly);
        }

        private void HandleTaskFault(Task task)
        {
            // Each inner exception goes to recovery, and because the predicate always returns
            // true, Handle rethrows nothing.
            task.Exception?.Handle(HandleException);
        }

        private bool HandleException(Exception exception)
        {
            PluginRavenRecovery.UnloadAndRepairIfCorrupted(exception);
            return true;
        }
    }
}
