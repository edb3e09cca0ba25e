/*
 * Runs the database server as a child process and supervises it while this host runs. Start hooks
 * plugin-database repair and launches the server. Under a machine-wide mutex named from an MD5
 * hash of the system database path, it checks the port, chooses embedded or native esent files,
 * repairs databases when the shutdown markers call for it, and sets database log levels. It then
 * starts the process with quoted "-key=value" arguments and blocks until the child signals its
 * initialized event or exits. A non-zero exit triggers up to five restart attempts and a check of
 * the other databases. Dispose signals a named shutdown event and releases the process.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;
    using Framework.Common.Wrappers.Process;
    using Framework.Exceptions.Persistence;

    using Framework.Logging;
    using Framework.Microkernel.Logging;
    using Framework.Microkernel.Persistence;
    using Framework.Microkernel.Plugins;
    using Framework.Microkernel.Processes;
    using Framework.Microkernel.Wrappers.IO;
    using Framework.Persistence.Logger;
    using InternalServices;
    using Microsoft.Win32.SafeHandles;

    [Export(typeof(IDatabaseServer))]
#pragma warning disable 618
    [Export(typeof(IProcessDatabaseServer))]
#pragma warning restore 618
    public class ProcessDatabaseServer : IDatabaseServer, IProcessDatabaseServer
    {
        private const string DatabaseServerProcessName = "ZaldeVio.DbServer.exe";
        private const string RunDbInMemorySystemProperty = "RunDbInMemory";

        /// <summary>
        /// Read once per type load; it goes into both event names and the Pid argument, tying the
        /// server's events to this host process.
        /// </summary>
        private static readonly int MicrokernelProcessId = Process.GetCurrentProcess().Id;

        /// <summary>
        /// Names, paths and handles are Lazy so they are built on first use, after the [Import]
        /// properties such as PersistenceInfo have been set following construction.
        /// </summary>
        private readonly Lazy<string> _lazyServerMutexName;
        private readonly Lazy<string> _lazySystemDatabaseFullPath;
        private readonly Lazy<string> _lazyUniqueIdentifiableValue;
        private readonly Lazy<string> _lazyServerShutdownEventName;
        private readonly Lazy<string> _lazyServerInitializedEventName;
        private readonly Lazy<EventWaitHandle> _lazyServerShutdownEvent;
        private readonly Lazy<EventWaitHandle> _lazyServerInitializedEvent;

        /// <summary>
        /// Guards _serverProcess between Dispose, restart and the Exited handler, which can run on
        /// another thread.
        /// </summary>
        private readonly object _serverProcessLock = new object();

        private IProcess _serverProcess;

        public ProcessDatabaseServer()
        {
            // Placeholder so logging works until the Logger import replaces it.
            Logger = EmptyLogger.Instance;
            _lazyServerMutexName = new Lazy<string>(GetServerMutexName);
            _lazySystemDatabaseFullPath = new Lazy<string>(GetSystemDatabaseFullPath);
            _lazyUniqueIdentifiableValue = new Lazy<string>(GetUniqueIdentifiableValue);
            _lazyServerShutdownEventName = new Lazy<string>(GetServerShutdownEventName);
            _lazyServerInitializedEventName = new Lazy<string>(GetServerInitializedEventName);
            _lazyServerShutdownEvent = new Lazy<EventWaitHandle>(GetServerShutdownEvent);
            _lazyServerInitializedEvent = new Lazy<EventWaitHandle>(GetServerInitializedEvent);
        }

        [Import]
        internal IFile File { get; set; }

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal Framework.InternalServices.IMicrokernel Microkernel { get; set; }

        [Import]
        internal IRavenRecovery RavenRecovery { get; set; }

        [Import]
        internal IProcessFactory ProcessFactory { get; set; }

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal IHttpPortChecker HttpPortChecker { get; set; }

        [Import]
        internal IPersistenceInfo PersistenceInfo { get; set; }

        [Import]
        internal IMicrokernelLogger MicrokernelLogger { get; set; }

        [Import]
        internal IDatabaseLogger DatabaseLogger { get; set; }

        public int? ProcessId => _serverProcess?.Id ?? 0;

        private int Port => PersistenceInfo.LocalDatabasePort;
        private bool RunInMemory => PersistenceInfo.IsRunningInMemory;
        private string DatabasesPath => PersistenceInfo.DatabasesFolderPath;

        private string RavenPluginsDirectory => PersistenceInfo.RavenPluginsDirectory;

        private string ServerMutexName => _lazyServerMutexName.Value;
        private string SystemDatabasePath => PersistenceInfo.DatabaseFolderPath;
        private string SystemDatabaseFullPath => _lazySystemDatabaseFullPath.Value;
        private string UniqueIdentifiableValue => _lazyUniqueIdentifiableValue.Value;
        private string ServerShutdownEventName => _lazyServerShutdownEventName.Value;
        private string ServerInitializedEventName => _lazyServerInitializedEventName.Value;
        private EventWaitHandle ServerShutdownEvent => _lazyServerShutdownEvent.Value;
        private EventWaitHandle ServerInitializeEvent => _lazyServerInitializedEvent.Value;

        private string MiniDumpOutputFolder => MicrokernelLogger.OutputFolder;

        /// <summary>
        /// Enumerated afresh on each read, so it reflects the folders present at that moment.
        /// </summary>
        private IEnumerable<string> ExistingDatabasePaths => Directory.EnumerateDirectories(DatabasesPath);

        public void Start()
        {
            // Each plugin's database is checked before the plugin is prepared; Dispose removes
            // this handler again.
            PluginsManager.PluginPreparing += RepairPluginDatabase;
            CreateAndStartServerProcess();
        }

        public void Stop()
        {
            Dispose();
        }

        public void Restart()
        {
            // Waiting for the old process to exit first keeps CheckDatabasePort in the new start
            // from still finding the port held and throwing.
            Dispose(waitServerShutdown: true);
            Start();
        }

        public void Dispose()
        {
            Dispose(waitServerShutdown: false);
        }

        /// <summary>
        /// The named mutex makes hosts using the same name run the action one at a time; the
        /// release in finally keeps an exception in action from leaving it held.
        /// </summary>
        private static void WithMutex(string name, Action action)
        {
            using (var mutex = new Mutex(initiallyOwned: false, name: name))
            {
                try
                {
                    mutex.WaitOne();
                    action();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        private void Dispose(bool waitServerShutdown)
        {
            PluginsManager.PluginPreparing -= RepairPluginDatabase;

            // Signalling the shutdown event before taking the lock lets the child begin shutting
            // down while this thread waits.
            ServerShutdownEvent.Set();

            lock (_serverProcessLock)
            {
                if (waitServerShutdown && _serverProcess != null)
                {
                    // The process handle is wrapped with ownsHandle false, so disposing the wait
                    // handle does not close the process handle; WaitOne returns when the process
                    // exits.
                    using (var waitHandle = new ManualResetEvent(false) { SafeWaitHandle = new SafeWaitHandle(_serverProcess.Handle, false) })
                    {
                        waitHandle.WaitOne();
                    }
                }

                _serverProcess?.Dispose();
                _serverProcess = null;
            }
        }

        private bool GetCleanShutdownExists()
        {
            return System.IO.File.Exists(PersistenceInfo.ShutdownControlFilePath);
        }

        /// <summary>
        /// Deleting the marker makes a forced repair apply to a single start; later starts repair
        /// only if it is written again or the clean-shutdown file is missing.
        /// </summary>
        private bool GetForceRepair()
        {
            var forceRepairControlFile = PersistenceInfo.ForceRepairControlFilePath;
            var forceRepairExists = System.IO.File.Exists(forceRepairControlFile);
            if (forceRepairExists)
            {
                System.IO.File.Delete(forceRepairControlFile);
            }

            return forceRepairExists;
        }

        private string GetServerMutexName()
        {
            // The Global prefix places the mutex in the machine-wide kernel namespace; since the
            // name depends only on the database path, every host using that path shares it.
            return "Global\\ZaldeVio_DbMutex_{0}".Fmt(UniqueIdentifiableValue);
        }

        private string GetSystemDatabaseFullPath()
        {
            return Path.GetFullPath(SystemDatabasePath);
        }

        private string GetUniqueIdentifiableValue()
        {
            using (var md5 = MD5.Create())
            {
                // Hashing the full path gives a fixed-length hex token, so the same path yields
                // the same token in every process, without putting path characters into kernel
                // object names.
                var hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(SystemDatabaseFullPath));
                return hash.ToHexadecimalString();
            }
        }

        private string GetServerShutdownEventName()
        {
            // Unlike the mutex, event names also include this host's process id and port, so two
            // hosts using the same database get separate events.
            return "ZaldeVio_DbShutdownEvent_{0}_{1}_{2}".Fmt(MicrokernelProcessId, Port, UniqueIdentifiableValue);
        }

        private string GetServerInitializedEventName()
        {
            return "ZaldeVio_DbInitializeEvent_{0}_{1}_{2}".Fmt(MicrokernelProcessId, Port, UniqueIdentifiableValue);
        }

        private EventWaitHandle GetServerShutdownEvent()
        {
            // Manual reset: once Set, the event stays signalled until CreateAndStartServerProcess
            // resets it.
            return new EventWaitHandle(false, EventResetMode.ManualReset, ServerShutdownEventName);
        }

        private EventWaitHandle GetServerInitializedEvent()
        {
            return new EventWaitHandle(false, EventResetMode.ManualReset, ServerInitializedEventName);
        }

        private void WriteFile(string fileName, byte[] bytes)
        {
            try
            {
                // Write failures are only logged at debug level and startup continues.
                File.WriteAllBytesIfNotExists(fileName, bytes);
            }
            catch (Exception e)
            {
                Logger.WriteDebug("Could not write file {0}.".Fmt(fileName), e);
            }
        }

        private void DeleteFile(string fileName)
        {
            try
            {
                File.DeleteIfExists(fileName);
            }
            catch (Exception e)
            {
                Logger.WriteDebug("Could not delete file {0}.".Fmt(fileName), e);
            }
        }

        private bool IsNotMicrokernelDatabase(string path)
        {
            // Full paths with the trailing backslash trimmed, compared case-insensitively, make
            // "C:\Db\Mk\" and "c:\db\mk" count as the same folder.
            var fullDirectory = Path.GetFullPath(path).TrimEnd('\\');
            var fullMicrokernelDirectory = Path.GetFullPath(Path.Combine(DatabasesPath, PersistenceInfo.MicrokernelDatabaseName)).TrimEnd('\\');
            return !String.Equals(fullDirectory, fullMicrokernelDirectory, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Throwing here stops startup before anything is repaired or launched; the exception
        /// passes out through WithMutex and Start.
        /// </summary>
        private void CheckDatabasePort()
        {
            if (HttpPortChecker.CanListenToPort(Port))
            {
                return;
            }

            Logger.Write(MicrokernelLogs.FatalDatabasePortFailure, Port);

            throw new UnauthorizedAccessException("HTTP port {0} for database server is already in use.".Fmt(Port));
        }

        private void WriteEsentFilesIfNeeded()
        {
            const string esentFile = "esent.dll";
            const string esentUtilFile = "esentutl.exe";

            var esentRequiredVersion = new Version(6, 1, 7601, 17577); // Win7 SP1
            var esentFallbackVersion = new Version(6, 1, 7600, 16385); // Win7

            var esentOsVersion = File.GetSystemFileVersion(esentFile);
            var esentUtilOsVersion = File.GetSystemFileVersion(esentUtilFile);

            Logger.WriteDebug("Detected {0} version on OS: {1}".Fmt(esentFile, esentOsVersion));
            Logger.WriteDebug("Detected {0} version on OS: {1}".Fmt(esentUtilFile, esentUtilOsVersion));

            // Embedded copies are written only when both OS files are below their thresholds. If
            // esent.dll is older than required but esentutl.exe meets the fallback version, the
            // native files are used. In that case any previously written copies are deleted.
            if (esentOsVersion < esentRequiredVersion && esentUtilOsVersion < esentFallbackVersion)
            {
                Logger.WriteDebug("Database Server will use embedded esent files.");
                WriteFile(esentFile, Resources.esent);
                WriteFile(esentUtilFile, Resources.esentutl);
            }
            else
            {
                Logger.WriteDebug("Database Server will use OS native esent files.");
                DeleteFile(esentFile);
                DeleteFile(esentUtilFile);
            }
        }

        private void Repair(string databasePath)
        {
            // A missing folder, as on a first run, is skipped without repair.
            if (Directory.Exists(databasePath))
            {
                var databaseName = Path.GetFileName(databasePath);
                Logger.Write(MicrokernelLogs.DatabaseServerDidntShutdownCorrectly, databaseName);
                RavenRecovery.CheckAndRepair(databasePath);
            }
        }

        private void RepairSystemAndMicrokernelDatabases()
        {
            // && binds tighter, so this reads RunInMemory || (!forceRepair && cleanShutdown).
            // GetForceRepair is not called in memory, so its marker survives. With a
            // clean-shutdown file and no force marker, repair is skipped; a force marker causes
            // repair even after a clean shutdown.
            if (RunInMemory || !GetForceRepair() && GetCleanShutdownExists())
            {
                return;
            }

            Repair(SystemDatabasePath);
            Repair(Path.Combine(DatabasesPath, PersistenceInfo.MicrokernelDatabaseName));
        }

        /// <summary>
        /// The port check comes first, so nothing is written or repaired when the port cannot be
        /// used.
        /// </summary>
        private void SanityCheck()
        {
            CheckDatabasePort();
            WriteEsentFilesIfNeeded();
            RepairSystemAndMicrokernelDatabases();
            EnableLogs();
        }

        private void EnableLogs()
        {
            try
            {
                // Debug logging is enabled only after a dirty shutdown of an existing on-disk
                // database, and ScheduleLogLevelChangeAsync returns it to Error after the
                // configured period.
                if (RunInMemory || GetCleanShutdownExists() || !Directory.Exists(SystemDatabasePath))
                {
                    DatabaseLogger.Enable(DatabaseLoggerLevel.Error);
                    return;
                }

                DatabaseLogger.Enable(DatabaseLoggerLevel.Debug);
                DatabaseLogger.ScheduleLogLevelChangeAsync(PersistenceInfo.TimeToKeepDbLogsEnabledOnDirtyShutdownFor, DatabaseLoggerLevel.Error);
            }
            catch (Exception e)
            {
                Logger.Write(MicrokernelLogs.CouldNotEnableDatabaseLogs, e.Message);
                Logger.WriteDebug("Could not enable database logs.", e);
            }
        }

        private void RepairPluginDatabase(PluginInstance pluginInstance)
        {
            var pluginDatabaseName = PluginPersistenceConventions.PluginDatabaseName(pluginInstance.Descriptor, pluginInstance.Context);
            var pluginDatabasePath = Path.Combine(DatabasesPath, pluginDatabaseName);

            if (RunInMemory)
            {
                return;
            }

            // Repair runs on a background task while this thread requests more time for the plugin
            // once per second until the task completes.
            var task = Task.Factory.StartNew(() => RavenRecovery.CheckAndRepair(pluginDatabasePath, pluginDatabaseName));
            while (!task.IsCompleted)
            {
                PluginsManager.RequestAdditionalTime(pluginInstance.Id);
                Thread.Sleep(1000);
            }
        }

        private void OnServerProcessExited(object sender, EventArgs args)
        {
            lock (_serverProcessLock)
            {
                // Exits from a process that has been replaced or disposed are ignored; after
                // Dispose, _serverProcess is null, so no restart follows.
                if (!ReferenceEquals(sender, _serverProcess))
                {
                    return;
                }

                var exitCode = _serverProcess.ExitCode;
                // Exit code 0 counts as a normal shutdown, with no restart and no repair.
                if (exitCode == 0)
                {
                    return;
                }

                RestartDatabaseServerProcess(exitCode);
            }

            // Runs outside the lock after the restart attempt, checking every database folder
            // except the microkernel one.
            ExistingDatabasePaths
                .Where(IsNotMicrokernelDatabase)
                .Each(directory => RavenRecovery.CheckAndRepair(directory, Path.GetFileName(directory)));
        }

        private void OnOutputDataReceived(object sender, DataReceivedEventArgs args)
        {
            // Blank lines are dropped; Data is also null when the redirected stream closes.
            if (!String.IsNullOrWhiteSpace(args.Data))
            {
                Logger.Write(MicrokernelLogs.DatabaseServerInfo, args.Data);
            }
        }

        private void OnErrorDataReceived(object sender, DataReceivedEventArgs args)
        {
            if (!String.IsNullOrWhiteSpace(args.Data))
            {
                Logger.Write(MicrokernelLogs.DatabaseServerError, args.Data);
            }
        }

        private void RestartDatabaseServerProcess(int exitCode)
        {
            Logger.Write(MicrokernelLogs.DatabaseServerExited, DatabaseServerProcessName, exitCode);

            // Up to five attempts, one second apart. If all five throw, maxRetries reaches 0 and
            // the host is stopped with code 1; a success breaks out with maxRetries still
            // positive.
            var maxRetries = 5;
            while (maxRetries > 0)
            {
                try
                {
                    // Runs under _serverProcessLock taken by the Exited handler, so the old
                    // instance is released before a new one replaces it.
                    _serverProcess?.Dispose();
                    CreateAndStartServerProcess();
                    break;
                }
                catch (Exception e)
                {
                    maxRetries--;
                    Logger.Write(MicrokernelLogs.DatabaseServerCouldNotBeRestarted, DatabaseServerProcessName, maxRetries, e.GetType().ToString(), e.Message);
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                }
            }

            if (maxRetries <= 0)
            {
                Logger.Write(MicrokernelLogs.DatabaseServerCouldNotBeRestartedAfterRetrying);
                Microkernel.Stop(1);
            }
        }

        private IProcess CreateServerProcess()
        {
            var process = ProcessFactory.Create();
            // Each pair becomes a quoted "-Key=Value" argument, e.g. host process 1234 gives
            // "-Pid=1234"; trailing separators are trimmed so a trailing backslash cannot escape
            // the closing quote.
            var systemParameters = new Dictionary<string, string>
            {
                {DefaultSystemProperties.DatabasePort, Port.ToString(CultureInfo.InvariantCulture)},
                {DefaultSystemProperties.DatabaseFolder, SystemDatabaseFullPath.TrimEnd('/', '\\')},
                {RunDbInMemorySystemProperty, RunInMemory.ToString()},
                {"Pid", MicrokernelProcessId.ToString(CultureInfo.InvariantCulture)},
                {"InitializeEvent", ServerInitializedEventName},
                {"ShutdownEvent", ServerShutdownEventName},
                {"DatabaseMutex", ServerMutexName},
                {"MiniDumpOutput", MiniDumpOutputFolder.TrimEnd('/', '\\')},
                {"RavenPluginsDirectory", RavenPluginsDirectory}
            };

            // EnableRaisingEvents lets Exited fire; redirecting without shell execute feeds the
            // child's output lines to the two logging handlers.
            process.EnableRaisingEvents = true;
            process.StartInfo = new ProcessStartInfo
            {
                FileName = DatabaseServerProcessName,
                Arguments = string.Join(" ", systemParameters.Select(kvp => "\"-{0}={1}\"".Fmt(kvp.Key, kvp.Value))),
                CreateNoWindow = true,
                ErrorDialog = false,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };

            return process;
        }

        private void CreateAndStartServerProcess()
        {
            Logger.WriteDebug("Initializing database server...");

            // The sanity checks hold the mutex so hosts on the same database path do not repair or
            // rewrite esent files at the same time; it is released before the process starts.
            WithMutex(ServerMutexName, SanityCheck);

            _serverProcess = CreateServerProcess();
            _serverProcess.OutputDataReceived += OnOutputDataReceived;
            _serverProcess.ErrorDataReceived += OnErrorDataReceived;

            // Both events are reset before Start so a signal left from an earlier run cannot end
            // the wait below at once.
            ServerShutdownEvent.Reset();
            ServerInitializeEvent.Reset();

            _serverProcess.Start();
            _serverProcess.BeginOutputReadLine();
            _serverProcess.BeginErrorReadLine();

            // Returns on whichever comes first: the child's initialized event or its process
            // handle signalling exit; with no timeout, a child that does neither blocks here.
            using (var waitHandle = new ManualResetEvent(false) { SafeWaitHandle = new SafeWaitHandle(_serverProcess.Handle, false) })
            {
                WaitHandle.WaitAny(new WaitHandle[] { ServerInitializeEvent, waitHandle });
            }

            // Exited is not hooked yet, so this failure does not start a restart; during
            // RestartDatabaseServerProcess it counts as one failed attempt.
            if (_serverProcess.HasExited)
            {
                throw new DatabaseCannotBeStartedException("Could not start Database Server Process.");
            }

            var startedProcess = _serverProcess;
            // Hooked only after a successful start, passing the captured instance so
            // OnServerProcessExited can tell whether it is still current.
            startedProcess.Exited += (s, a) => OnServerProcessExited(startedProcess, a);
            Logger.WriteDebug("Database server initialized!");
        }
    }
}
