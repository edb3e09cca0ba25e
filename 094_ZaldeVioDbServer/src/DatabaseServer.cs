/*
 * Runs the document store as a child of a parent process and ties its lifetime to that parent. The
 * constructor builds the store and opens two named events. Run starts the store under a named
 * mutex, signals readiness, then blocks until the shutdown event is set or the parent exits.
 * Dispose does the teardown, and only its first call has any effect.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using ZaldeVio.Framework.Microkernel.MiniDump;

namespace ZaldeVio.DbServer
{
    public class DatabaseServer : IDisposable
    {
        private readonly DatabaseServerOptions _options;
        private readonly ISystemEvents _systemEvents;

        private readonly Raven.Client.IDocumentStore _server;
        private readonly FileInfo _cleanShutdownFileInfo;
        private readonly EventWaitHandle _serverInitializedEvent;
        private readonly EventWaitHandle _serverShutdownEvent;
        private readonly System.Diagnostics.Process _parentProcess;
        private readonly bool _couldGetParentProcess;

        public const string CleanShutdownRelativePath = "..";
        public const string CleanShutdownFileName = "shutdown.ctl";

        public DatabaseServer(DatabaseServerOptions options)
            : this(options, new DatabaseServerFactory(), new ProcessWrapper(), new EventWaitHandleWrapper(), new SystemEventsWrapper(), new MinidumpCrashHandler())
        {
        }

        public DatabaseServer(DatabaseServerOptions options, IDatabaseServerFactory databaseServerFactory, IProcess process, IEventWaitHandle eventWaitHandle, ISystemEvents systemEvents,
                              ICrashHandler crashHandler)
        {
            _options = options;

            // This is installed before the store is built, so a crash in the steps below can still
            // produce a dump. If it fails, only the Win32 error is logged and construction
            // continues.
            if (!crashHandler.InstallUnhandledExceptionFilter(options.MiniDumpOutputPath))
            {
                Console.Error.WriteLine("Unable to install the 'Unhandled Exception Filter' (application crashes will not generate a dump file). GetLastError result: {0}",
                                        System.Runtime.InteropServices.Marshal.GetLastWin32Error());
            }

            _systemEvents = systemEvents;
            _server = databaseServerFactory.Create(_options.Port, _options.Folder, _options.RunInMemory, _options.RavenPluginsDirectory);
            // This resolves to the data folder's parent, so for a Folder of C:\data\db the marker
            // is C:\data\shutdown.ctl.
            _cleanShutdownFileInfo = new FileInfo(Path.Combine(_options.Folder, CleanShutdownRelativePath, CleanShutdownFileName));
            // The parent creates both events; where it cannot share them (Mono keeps named events
            // inside one process), the wrapper makes them here.
            _serverInitializedEvent = eventWaitHandle.OpenExisting(_options.InitializedEventName);
            _serverShutdownEvent = eventWaitHandle.OpenExisting(_options.ShutdownEventName);
            // This is false when no process has that id, and Run then returns at once without
            // starting the store.
            _couldGetParentProcess = process.TryGetProcessById(_options.ParentProcessId, out _parentProcess);
        }

        private readonly object _disposeMutex = new object();
        private volatile bool _disposed;

        public void Dispose()
        {
            // The lock and the _disposed flag turn repeat calls into no-ops, whether they come
            // from Run, a using block or a session ending.
            lock (_disposeMutex)
            {
                if (_disposed)
                    return;

                // The store is closed before the marker is written, so the marker only appears
                // after a completed close.
                _server.Dispose();

                if (!_options.RunInMemory)
                    CreateCleanShutdownFile();

                _serverInitializedEvent.Dispose();
                // Setting this event also wakes Run's WaitAny when Dispose was reached some other
                // way.
                _serverShutdownEvent.Set();
                if (_parentProcess != null)
                    _parentProcess.Dispose();

                _systemEvents.SessionEnding -= OnSessionEnding;

                _disposed = true;
            }
        }

        public void Run()
        {
            if (!_couldGetParentProcess || _parentProcess.HasExited)
                return;

            // The named mutex makes this startup take turns with any other holder of the same
            // name.
            WithMutex(_options.MutexName, () =>
            {
                // Deleting the marker before starting means a run that never reaches Dispose
                // leaves no marker behind.
                if (!_options.RunInMemory)
                    DeleteCleanShutdownFile();

                _server.Initialize();
                _serverInitializedEvent.Set();
            });

            // The handler is subscribed only after startup, so a session ending during
            // initialization does not call Dispose.
            _systemEvents.SessionEnding += OnSessionEnding;

            using (var wh = new ManualResetEvent(false))
            {
                // This wraps the parent's process handle, which becomes signaled when the parent
                // exits; ownsHandle false leaves closing that handle to the Process object.
                wh.SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(_parentProcess.Handle, false);
                WaitHandle.WaitAny(new WaitHandle[]
                {
                    _serverShutdownEvent,
                    wh
                });
            }

            WithMutex(_options.MutexName, Dispose);
        }

        private void OnSessionEnding(object sender, SessionEndingEventArgs e)
        {
            Dispose();
        }

        private void CreateCleanShutdownFile()
        {
            _cleanShutdownFileInfo.Refresh();

            if (!_cleanShutdownFileInfo.Exists)
                _cleanShutdownFileInfo.Create().Dispose();
        }

        private void DeleteCleanShutdownFile()
        {
            _cleanShutdownFileInfo.Refresh();

            if (_cleanShutdownFileInfo.Exists)
                _cleanShutdownFileInfo.Delete();
        }

        /// <summary>
        /// Opens or creates a system-wide mutex of this name without owning it, waits for it around
        /// the action, and releases it in finally.
        /// </summary>
        private static void WithMutex(string name, Action action)
        {
            using (var mutex = new Mutex(false, name))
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
    }
}
