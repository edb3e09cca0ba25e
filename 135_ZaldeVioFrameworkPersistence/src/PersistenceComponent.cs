/*
 * Provides the application's document database as a composable kernel extension. It starts a local
 * database server or validates a remote URL, builds one shared document store when first needed,
 * and opens session wrappers on that store. For sessions opened without a database name, the
 * failure monitor is hooked to a continuation that checks for database corruption. When corruption
 * is found, the continuation writes a repair control file, launches a restarter process and stops
 * the kernel. Stopping the kernel disposes the store and stops the local server.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Raven.Client;
using Raven.Client.Extensions;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using ZaldeVio.Framework.Exceptions.Persistence;
using ZaldeVio.Framework.Extensions;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Persistence;
using ZaldeVio.Framework.Microkernel.Processes;
using ZaldeVio.Framework.Microkernel.Splash;
using ZaldeVio.Framework.Microkernel.Utility;
using ZaldeVio.Framework.Persistence.Extensions;
using DefaultSystemProperties = ZaldeVio.Framework.DefaultSystemProperties;
using ILogger = ZaldeVio.Framework.Logging.ILogger;

namespace ZaldeVio.Framework.Persistence
{
    [Export(typeof (IPersistence))]
    [Export(typeof (IExtendedPersistence))]
    [Export(typeof (IMicrokernelExtension))]
    [MicrokernelExtensionPriority(100)]
    public class PersistenceComponent : MarshalByRefObject, IMicrokernelExtension, IExtendedPersistence
    {
        private const string InvalidExternalDatabaseUrl = "The provided value ({0}) for \"{1}\" System Property is not a valid HTTP or HTTPS URL.";
        /// <summary>
        /// The continuation runs only when the monitor task faults. It runs synchronously on the
        /// thread that faulted the task, so corruption handling happens inside the failing database
        /// call before the exception is rethrown to the caller.
        /// </summary>
        private const TaskContinuationOptions HandleErrorContinuationOptions = TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously;

        private readonly Lazy<IDocumentStore> _lazyDocumentStore;
        private readonly Lazy<IRestarterProcessLauncher> _lazyRestartProcessLauncher;
        private readonly object _restartMicrokernelMonitor = new object();

        public PersistenceComponent()
        {
            Logger = ZaldeVio.Framework.Logging.EmptyLogger.Instance;
            SplashScreen = NullSplashScreen.Instance;
            MaximumDatabaseLoadWaitTime = TimeSpan.FromMinutes(10);

            // In its default mode, Lazy<T> runs Initialize at most once across threads; if it
            // throws, the same exception is rethrown on every later access of DocumentStore.
            _lazyDocumentStore = new Lazy<IDocumentStore>(Initialize);
            _lazyRestartProcessLauncher = new Lazy<IRestarterProcessLauncher>(CreateRestarterProcessLauncher);
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public ISplashScreen SplashScreen { get; set; }

        [Import]
        public IDatabaseServer DatabaseServer { get; set; }

        [Import]
        public IPersistenceInfo PersistenceInfo { get; set; }

        [Import]
        public IDocumentStoreFactory DocumentStoreFactory { get; set; }

        [Import]
        public IRestarterProcessLauncherFactory RestarterProcessLauncherFactory { get; set; }

        public IDocumentStore DocumentStore
        {
            get { return _lazyDocumentStore.Value; }
        }

        public IPersistenceDbCommands DbCommands
        {
            // Each read builds a new wrapper, and the first read also triggers initialization of
            // the store.
            get { return new DatabaseCommandsWrapper(DocumentStore); }
        }

        /// <summary>
        /// Passed as the load wait limit in GetDocumentStore; it defaults to ten minutes.
        /// </summary>
        public TimeSpan MaximumDatabaseLoadWaitTime { get; set; }

        private bool IsUsingRemoteDatabaseServer
        {
            get { return PersistenceInfo.IsUsingRemoteDatabaseServer; }
        }

        private bool IsValidExternalDatabaseServerUrl
        {
            get { return PersistenceInfo.IsValidExternalDatabaseServerUrl; }
        }

        private string DatabaseServerUrl
        {
            get { return PersistenceInfo.DatabaseServerUrl; }
        }

        private string ExternalDatabaseUrl
        {
            get { return PersistenceInfo.ExternalDatabaseUrl; }
        }

        private string MicrokernelDatabaseName
        {
            get { return PersistenceInfo.MicrokernelDatabaseName; }
        }

        private IRestarterProcessLauncher RestarterProcessLauncher
        {
            get { return _lazyRestartProcessLauncher.Value; }
        }

        private object RestartMicrokernelMonitor
        {
            get { return _restartMicrokernelMonitor; }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoted instance alive for the life of the application domain
            // instead of letting it expire.
            return null;
        }

        public void OnMicrokernelStarting()
        {
            _lazyDocumentStore.Initialize();
        }

        public void OnMicrokernelStopping()
        {
            Dispose();
        }

        public IPersistenceSession OpenSession()
        {
            var session = new DocumentSessionWrapper(DocumentStore.OpenSession());
            session.StartExceptionMonitoringAsync()
                .ContinueWith(HandleTaskFault, HandleErrorContinuationOptions);

            return session;
        }

        public IAsyncPersistenceSession OpenAsyncSession()
        {
            var session = new AsyncDocumentSessionWrapper(DocumentStore.OpenAsyncSession());
            session.StartExceptionMonitoringAsync()
                .ContinueWith(HandleTaskFault, HandleErrorContinuationOptions);

            return session;
        }

        public IPersistenceSession OpenSession(string database)
        {
            // The store is shared, so the named database is created on the server if needed before
            // the session opens; these named-database overloads attach no corruption monitor.
            DocumentStore.DatabaseCommands.EnsureDatabaseExists(database, true);

            return new DocumentSessionWrapper(DocumentStore.OpenSession(database));
        }

        public IExtendedPersistenceSession OpenExtendedSession(string database)
        {
            DocumentStore.DatabaseCommands.EnsureDatabaseExists(database, true);

            return new DocumentSessionWrapper(DocumentStore.OpenSession(database));
        }

        public IAsyncPersistenceSession OpenAsyncSession(string database)
        {
            DocumentStore.DatabaseCommands.EnsureDatabaseExists(database, true);

            return new AsyncDocumentSessionWrapper(DocumentStore.OpenAsyncSession(database));
        }

        public void Dispose()
        {
            Logger.WriteDebug("Finalizing database...");

            // Checking IsValueCreated avoids building the store only to dispose it.
            if (_lazyDocumentStore.IsValueCreated)
                _lazyDocumentStore.Value.Dispose();

            // The server is stopped whenever it was imported, including when a remote server is in
            // use.
            if (DatabaseServer != null)
                DatabaseServer.Stop();

            Logger.WriteDebug("Database finalized!");
        }

        private IDocumentStore GetDocumentStore()
        {
            Logger.WriteDebug("Initializing database client...");

            // The chained extension calls run in order on the client created for DatabaseServerUrl
            // and MicrokernelDatabaseName, using MaximumDatabaseLoadWaitTime as the load wait
            // limit, with the standard by-entity-name index added last.
            IDocumentStore documentStore = DocumentStoreFactory.CreateDatabaseClient(DatabaseServerUrl, MicrokernelDatabaseName)
                .Initialize()
                .EnsureDatabaseServerCanBeReached()
                .WaitUntilDatabaseLoads(MaximumDatabaseLoadWaitTime)
                .WithIndex(new RavenDocumentsByEntityName(), logger: Logger);

            Logger.WriteDebug("Database client initialized!");
            return documentStore;
        }

        private IDocumentStore Initialize()
        {
            SplashScreen.AddStatusText("Initializing database...");

            // A local server is started only when no remote server is configured. A remote setup
            // with an invalid URL fails here before any client is created, and through the Lazy
            // that failure repeats on every access.
            if (!IsUsingRemoteDatabaseServer)
                DatabaseServer.Start();
            else if (!IsValidExternalDatabaseServerUrl)
                throw new UriFormatException(InvalidExternalDatabaseUrl.Fmt(ExternalDatabaseUrl, DefaultSystemProperties.ExternalDatabaseUrl));

            IDocumentStore documentStore = GetDocumentStore();
            SplashScreen.AddStatusText("Database initialized!");

            return documentStore;
        }

        private IRestarterProcessLauncher CreateRestarterProcessLauncher()
        {
            return RestarterProcessLauncherFactory.CreateNew();
        }

        private void HandleTaskFault(Task task)
        {
            if (task.Exception != null)
                task.Exception.Handle(HandleException);
        }

        private bool HandleException(Exception exception)
        {
            if (exception.IndicatesDatabaseCorruption())
                RestartMicrokernelForcingRepair();

            return true;
        }

        private void RestartMicrokernelForcingRepair()
        {
            // TryEnter is never paired with Exit, so once one thread holds the monitor, calls from
            // other threads skip the restart for the lifetime of this instance.
            if (Monitor.TryEnter(RestartMicrokernelMonitor))
            {
                Logger.Write(MicrokernelLogs.RestartingZaldevioDueToDatabaseCorruption);
                // Creates or truncates an empty control file, and does so before the restarter is
                // launched so the file already exists when the new process starts.
                new FileStream(PersistenceInfo.ForceRepairControlFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, 1).Dispose();

                RestarterProcessLauncher.Launch();
                // The kernel is stopped only after the restarter has been launched.
                Microkernel.Stop();
            }
        }
    }
}
