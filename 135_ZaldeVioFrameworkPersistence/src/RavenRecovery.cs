/*
 * Checks embedded Raven databases on disk and escalates through recovery, repair and
 * defragmentation, using the exit codes returned by the imported IDatabaseUtils. A database that
 * stays broken has its directory moved into a timestamped folder under the configured backup
 * folder, and often its system document removed as well. CheckAndRepair(directory) runs a fixed
 * ladder driven only by tool exit codes. The two-argument overload runs a Pipeline whose stop
 * condition enables the database and probes it through the document store. UnloadAndRepair does
 * the same work while the system is live: it unloads the plugin owning the database, repairs it
 * and restarts the plugin. A per-plugin guard drops overlapping calls for the same plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.Persistence;
using ZaldeVio.Framework.Microkernel.Plugins;
using Raven.Abstractions.Data;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Persistence.Extensions;
using static ZaldeVio.Framework.Microkernel.Utils;
using static ZaldeVio.Framework.Persistence.LoggingEvents;

namespace ZaldeVio.Framework.Persistence {
    [Export(typeof (IRavenRecovery))]
    public class RavenRecovery: MarshalByRefObject, IRavenRecovery {
        /// <summary>
        /// Ids of plugins whose hot repair is in progress. Every access locks on this set, because
        /// UnloadAndRepair can run on several threads at once.
        /// </summary>
        private readonly HashSet<Guid> _pluginsBeingHotRecovered = new HashSet<Guid>();

        /// <summary>
        /// Retry count and delay handed to ExecuteWithRetry for every directory create, move and
        /// delete in this class.
        /// </summary>
        private const int DefaultIoRetries = 10;
        private readonly TimeSpan _defaultTimeBetweenIoRetries = TimeSpan.FromSeconds(1);

        private const string DuplicatedUnloadAndRepairCall = "Ignoring duplicated call to unload and repair for Plugin {0}.";

        /// <summary>
        /// Name of the Raven system database, opened by EnableDatabase to load and update the
        /// per-database DatabaseDocument.
        /// </summary>
        private const string SystemDatabase = "<system>";

        public RavenRecovery() {
            // Until MEF sets the imported Logger, writes go to EmptyLogger.
            Logger = EmptyLogger.Instance;
        }

        #region Properties
        [Import]
        internal ILogger Logger { get; set; }
        [Import]
        internal IDatabaseUtils DatabaseUtils { get; set; }
        [Import]
        internal IPluginsManager PluginsManager { get; set; }
        [Import]
        internal IPersistenceInfo PersistenceInfo { get; set; }
        [Import]
        internal IExtendedPersistence Persistence { get; set; }
        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Read from system properties on every access, with null as the default.
        /// </summary>
        private string DatabaseBackupFolder {
            get { return SystemProperties.Get(DefaultSystemProperties.DatabaseBackupFolder, (string)null); }
        }
        #endregion

        /// <summary>
        /// Returning null gives this MarshalByRefObject an infinite remoting lease, so its remote
        /// proxy does not expire.
        /// </summary>
        public override object InitializeLifetimeService() {
            return null;
        }

        /// <summary>
        /// Ladder: check, then recover, then check again, then repair, then recover again. It stops
        /// at the first passing check and backs up the directory on any failing recover or repair.
        /// The database name is the last path segment, so a directory path ending in "Orders" logs
        /// as "Orders".
        /// </summary>
        public void CheckAndRepair(string dataDirectory) {
            var databaseName = Path.GetFileName(dataDirectory);
            Logger.Write(Trace.HealthCheckStarted, new object[] { databaseName });

            var healthCheckResult = DatabaseUtils.CheckDatabaseIntegrity(dataDirectory);

            if (healthCheckResult == 0) {
                Logger.Write(Info.DatabaseHealthCheckSuccessful, new object[] { databaseName });
                return;
            }

            // For exit code -1811 the directory goes straight to backup with no recovery attempt.
            if (healthCheckResult == -1811) {
                Logger.Write(Trace.CantFindDatabaseFile, dataDirectory, DatabaseBackupFolder);
                BackupCorruptedDatabase(dataDirectory);
                return;
            }

            Logger.Write(Trace.HealthCheckForDatabaseFailed, new object[] { databaseName });

            healthCheckResult = DatabaseUtils.RecoverDatabase(dataDirectory);

            if (healthCheckResult != 0) {
                BackupCorruptedDatabase(dataDirectory);
                Logger.Write(Warning.FailedToRecoverDatabase, databaseName, healthCheckResult);
                return;
            }

            Logger.Write(Trace.DatabaseRecoveryTentativeSuccessful, new object[] { databaseName });

            healthCheckResult = DatabaseUtils.CheckDatabaseIntegrity(dataDirectory);

            if (healthCheckResult == 0) {
                Logger.Write(Info.DatabaseHealthCheckSuccessful, new object[] { databaseName });
                return;
            }

            Logger.Write(Info.DatabaseHealthCheckFailure, databaseName, healthCheckResult);

            healthCheckResult = DatabaseUtils.RepairDatabase(dataDirectory);

            if (healthCheckResult != 0) {
                BackupCorruptedDatabase(dataDirectory);
                Logger.Write(Warning.FailedToRepairDatabase, databaseName, healthCheckResult);
                return;
            }

            Logger.Write(Info.DatabaseRepairSuccessful, new object[] { databaseName });

            // After a successful repair, the exit code of a further recovery, not a new integrity
            // check, decides the final outcome.
            healthCheckResult = DatabaseUtils.RecoverDatabase(dataDirectory);

            if (healthCheckResult == 0) {
                Logger.Write(Info.DatabaseHealthCheckSuccessful, new object[] { databaseName });
                return;
            }

            Logger.Write(Warning.FailedToRecoverDatabase, databaseName, healthCheckResult);
            BackupCorruptedDatabase(dataDirectory);
        }

        public void CheckAndRepair(string dataDirectory, string databaseName) {
            if (!Directory.Exists(dataDirectory)) {
                Logger.WriteDebug("Directory for database [{0}] does not exist.".Fmt(databaseName));
                return;
            }

            // A directory without a "Data" file loses its system document first and is then moved
            // to the backup folder.
            if (!DatabaseUtils.IsDatabase(dataDirectory)) {
                Logger.WriteDebug("Directory [{0}] is not a database directory. Directory will be moved to {1} folder."
                    .Fmt(databaseName, DatabaseBackupFolder));
                RemoveDatabaseSystemDocument(databaseName);
                BackupCorruptedDatabase(dataDirectory);
                return;
            }

            // The stop condition runs before each action and once after the last, so it is
            // evaluated up to four times. If the database loads and answers on the first
            // evaluation, nothing runs and the result is false. If it is still unreadable after
            // defrag, the result is true and the database is backed up. TryDefrag's boolean is
            // discarded here; only the stop condition decides.
            var healthCheckFailed = new Pipeline().With(() => {
                                                            Logger.Write(Trace.HealthCheckForDatabaseFailed, databaseName);
                                                            TryRecover(dataDirectory, databaseName);
                                                        })
                                                  .With(() => TryRepair(dataDirectory, databaseName))
                                                  .With(() => TryDefrag(dataDirectory, databaseName))
                                                  .StopWhen(() => {
                                                                // Each probe enables the database and disables it
                                                                // again if loading or reading statistics fails. A
                                                                // database that is still broken therefore stays
                                                                // disabled between steps.
                                                                EnableDatabase(databaseName);
                                                                if (!TryWaitUntilDatabaseLoads(databaseName)) {
                                                                    DisableDatabase(databaseName);
                                                                    return false;
                                                                }
                                                                if (IsNotCorrupted(databaseName)) {
                                                                    return true;
                                                                }
                                                                DisableDatabase(databaseName);
                                                                return false;
                                                            })
                                                  .Execute();

            if (healthCheckFailed) {
                Logger.Write(Warning.DatabaseCorrupted, databaseName);

                BackupCorruptedDatabase(dataDirectory);
                RemoveDatabaseSystemDocument(databaseName);
            }
        }

        /// <summary>
        /// Awaiting the yield returns control to the caller before the plugin is looked up, so the
        /// unload-and-repair runs after this call returns.
        /// </summary>
        public async void UnloadAndRepair(Guid pluginId) {
            await TaskEx.Yield();

            var plugin = PluginsManager.GetPlugin(pluginId);

            if (!WithExcludingMutex(pluginId, HotRepairDatabase, plugin)) {
                Logger.WriteDebug(DuplicatedUnloadAndRepairCall.Fmt(ToPluginIdentification(plugin)));
            }
        }

        /// <summary>
        /// Returns the plugin's short name, with "on node" and the node name appended when the
        /// plugin's context has a node.
        /// </summary>
        private static string ToPluginIdentification(PluginInstance pluginInstance) {
            var pluginId = pluginInstance.Descriptor.ShortName;
            return (pluginInstance.Context.Node == null) ? pluginId : "{0} on node {1}".Fmt(pluginId, pluginInstance.Context.NodeName);
        }

        /// <summary>
        /// Only logs a non-zero exit code and never throws for it, so callers continue to the next
        /// step regardless.
        /// </summary>
        private void TryRecover(string dataDirectory, string databaseName) {
            var healthCheckResult = DatabaseUtils.RecoverDatabase(dataDirectory);

            if (healthCheckResult != 0) {
                Logger.Write(Warning.FailedToRecoverDatabase, databaseName, healthCheckResult);
            }
        }

        private void TryRepair(string dataDirectory, string databaseName) {
            var healthCheckResult = DatabaseUtils.RepairDatabase(dataDirectory);

            if (healthCheckResult != 0) {
                Logger.Write(Warning.FailedToRepairDatabase, databaseName, healthCheckResult);
            }

            // Only exit code -501 goes on to recursively delete the "logs" subfolder, the same
            // relative log folder named in the recovery arguments.
            if (healthCheckResult != -501) {
                return;
            }

            Logger.WriteDebug("Error code -501. Deleting database logs...");

            ExecuteWithRetry(() => Directory.Delete(Path.Combine(dataDirectory, "logs"), true), DefaultIoRetries, _defaultTimeBetweenIoRetries);
        }

        /// <summary>
        /// Success means exit code 0 exactly. The result decides the outcome in HotRepairDatabase
        /// but is ignored in the pipeline.
        /// </summary>
        private bool TryDefrag(string dataDirectory, string databaseName) {
            var defragResult = DatabaseUtils.DefragDatabase(dataDirectory);

            var wellDefragged = defragResult == 0;

            if (wellDefragged) {
                Logger.Write(Info.DatabaseDefragSuccessful, databaseName);
            }
            else {
                Logger.Write(Warning.FailedToDefragDatabase, databaseName, defragResult);
            }

            return wellDefragged;
        }

        private void RemoveDatabaseSystemDocument(string databaseName) {
            Logger.WriteDebug("Deleting database [{0}] document from system.".Fmt(databaseName));
            Persistence.DocumentStore.DatabaseCommands.DeleteDatabaseDocument(databaseName);
        }

        /// <summary>
        /// The target folder is named after the database and the local time in year-to-second form,
        /// so two backups of one database within the same second get the same name.
        /// </summary>
        private void BackupCorruptedDatabase(string originalDatabaseDirectory) {
            var databaseName = Path.GetFileName(originalDatabaseDirectory);

            ExecuteWithRetry(() => {
                                 if (!Directory.Exists(DatabaseBackupFolder)) {
                                     Directory.CreateDirectory(DatabaseBackupFolder);
                                 }
                             }, DefaultIoRetries, _defaultTimeBetweenIoRetries);

            var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            var databaseBackupDirectory = "{0}_{1}".Fmt(databaseName, timestamp);
            var databaseBackupPath = Path.Combine(DatabaseBackupFolder, databaseBackupDirectory);

            MoveToBackupDirectory(originalDatabaseDirectory, databaseBackupPath);
        }

        /// <summary>
        /// The move is skipped when the source is already gone, but the warning is still logged. IO
        /// and access errors that escape the retries are logged rather than thrown; any other
        /// exception propagates.
        /// </summary>
        private void MoveToBackupDirectory(string originalDatabasePath, string databaseBackupPath) {
            try {
                ExecuteWithRetry(() => {
                                     if (Directory.Exists(originalDatabasePath)) {
                                         Directory.Move(originalDatabasePath, databaseBackupPath);
                                     }
                                     Logger.Write(Warning.DatabaseMovedToBackupDirectory, originalDatabasePath, databaseBackupPath);
                                 }, DefaultIoRetries, _defaultTimeBetweenIoRetries);
            }
            catch (IOException e) {
                Logger.WriteDebug("Unable to move database directory [{0}] to [{1}]!".Fmt(originalDatabasePath, databaseBackupPath), e);
                Logger.Write(Warning.UnableToMoveDatabaseDirectoryToBackupDirectory, originalDatabasePath, databaseBackupPath);
            }
            catch (UnauthorizedAccessException e) {
                Logger.WriteDebug("System is not authorized to move database directory [{0}] to [{1}]!".Fmt(originalDatabasePath, databaseBackupPath), e);
                Logger.Write(Warning.UnableToMoveDatabaseDirectoryToBackupDirectory, originalDatabasePath, databaseBackupPath);
            }
        }

        private bool TryWaitUntilDatabaseLoads(string databaseName) {
            try {
                IEnumerable<Exception> loadErrors;
                // Any exception, including from an unknown database, counts as not loaded. The
                // timeout passed is TimeSpan.MaxValue.
                return Persistence.DocumentStore.DatabaseCommands.ForDatabase(databaseName).TryWaitUntilDatabaseLoads(TimeSpan.MaxValue, out loadErrors);
            }
            catch (Exception e) {
                Logger.WriteDebug("Error while waiting database named as '{0}' to load.".Fmt(databaseName), e);
                return false;
            }
        }

        /// <summary>
        /// Fetching statistics serves as the readability probe: any exception means the database is
        /// treated as corrupted.
        /// </summary>
        private bool IsNotCorrupted(string databaseName) {
            try {
                Persistence.DocumentStore.DatabaseCommands.ForDatabase(databaseName).GetStatistics();
                Logger.Write(Info.DatabaseHealthCheckSuccessful, databaseName);
                return true;
            }
            catch (Exception e) {
                Logger.WriteDebug("Unable to access database [{0}].".Fmt(databaseName), e);
                return false;
            }
        }

        /// <summary>
        /// Does nothing when the database document is missing or not disabled. Otherwise it clears
        /// the flag through a session on the system database and saves it.
        /// </summary>
        private void EnableDatabase(string databaseName) {
            using (var database = Persistence.OpenSession(SystemDatabase)) {
                var databaseDocument = database.Load<DatabaseDocument>(databaseName.ToRavenDatabaseId());
                if (databaseDocument == null || !databaseDocument.Disabled) {
                    return;
                }

                Logger.WriteDebug("Enabling database [{0}]".Fmt(databaseName));
                databaseDocument.Disabled = false;
                database.SaveChanges();
            }
        }

        private void DisableDatabase(string databaseName) {
            Logger.WriteDebug("Disabling database [{0}]".Fmt(databaseName));
            Persistence.DocumentStore.DatabaseCommands.DisableDatabase(databaseName);
        }

        /// <summary>
        /// Order matters here. The plugin is marked unloading and its pending transition awaited,
        /// then it is unloaded and its database disabled before the tools touch the files. Recover
        /// and repair always run, and defrag alone decides between re-enabling the database and
        /// backing it up with its system document removed. The finally block restarts the plugin
        /// even after a failure.
        /// </summary>
        private void HotRepairDatabase(PluginInstance plugin) {
            plugin.State = PluginState.Unloading;
            plugin.WaitPendingTransition();

            var pluginId = PluginPersistenceConventions.PluginDatabaseName(plugin.Descriptor, plugin.Context);
            var databaseDirectory = Path.Combine(PersistenceInfo.DatabasesFolderPath, pluginId);
            // Matches only this plugin's instance. The same predicate selects what to unload and
            // what to restart.
            Func<PluginInstance, bool> selectorToStartAfterward = instance => instance.Id == plugin.Id;

            try {
                Logger.Write(Trace.UnloadAndRepairRequested, pluginId);
                PluginsManager.UnloadSome(selectorToStartAfterward);
                DisableDatabase(pluginId);
                TryRecover(databaseDirectory, pluginId);
                TryRepair(databaseDirectory, pluginId);
                if (TryDefrag(databaseDirectory, pluginId)) {
                    Logger.Write(Info.UnloadAndRepairRepairedTheDatabase, pluginId);
                    EnableDatabase(pluginId);
                }
                else {
                    Logger.Write(Warning.UnloadAndRepairCouldNotRepairTheDatabase, pluginId);
                    BackupCorruptedDatabase(databaseDirectory);
                    RemoveDatabaseSystemDocument(pluginId);
                }
            }
            catch (Exception e) {
                Logger.Write(Error.UnloadAndRepairException, pluginId, e);
            }
            finally {
                PluginsManager.StartSome(selectorToStartAfterward);
            }
        }

        /// <summary>
        /// HashSet.Add returns false when the id is already present, and the call then returns
        /// false without running the action. The lock covers only the set, so repairs for different
        /// plugins run concurrently. The finally block releases the id even when the action throws,
        /// and the exception then propagates.
        /// </summary>
        private bool WithExcludingMutex<T>(Guid mutexId, Action<T> action, T argument) {
            bool mutexAcquired;
            lock (_pluginsBeingHotRecovered) {
                mutexAcquired = _pluginsBeingHotRecovered.Add(mutexId);
            }

            if (!mutexAcquired) {
                return false;
            }

            try {
                action(argument);
                mutexAcquired = true;
            }
            finally {
                lock (_pluginsBeingHotRecovered) {
                    _pluginsBeingHotRecovered.Remove(mutexId);
                }
            }

            return mutexAcquired;
        }

        /// <summary>
        /// Runs actions in order, skipping null ones. Before each action it evaluates the stop
        /// conditions, and All stops at the first one that returns true. Execute returns false as
        /// soon as any condition returns true, and true only if every action ran and no condition
        /// ever did. With no conditions, every action runs and the result is true.
        /// </summary>
        private class Pipeline {
            public Pipeline With(Action action) {
                Actions.Add(action);
                return this;
            }

            public Pipeline StopWhen(Func<bool> predicate) {
                StopConditions.Add(predicate);
                return this;
            }

            public bool Execute() {
                bool shouldContinue;
                using (var toBeExecuted = Actions.Where(action => action != null).GetEnumerator()) {
                    while ((shouldContinue = ShouldMoveToNextAction()) && toBeExecuted.MoveNext()) {
                        toBeExecuted.Current();
                    }
                }

                return shouldContinue;
            }

            private bool ShouldMoveToNextAction() {
                return StopConditions.All(condition => !condition());
            }

            private List<Action> Actions {
                get { return _actions; }
            }
            private List<Func<bool>> StopConditions {
                get { return _stopConditions; }
            }

            private readonly List<Action> _actions = new List<Action>();
            private readonly List<Func<bool>> _stopConditions = new List<Func<bool>>();
        }
    }
}
