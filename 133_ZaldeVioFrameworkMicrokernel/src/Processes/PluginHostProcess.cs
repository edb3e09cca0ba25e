/*
 * Owns one child host process that runs plugin application domains and talks to it through .NET
 * Remoting over IPC. The process and the remote IAppDomainFactory proxy are built lazily, one
 * thread at a time: StartProcess launches the child with a port name and a named ready event, and
 * CreateAppDomainFactory then connects to the object the child publishes. Domains created here are
 * queued as wrappers, and plugin instances living in those domains count as hosted by this
 * process. Restart, also raised when the child exits, blocks remote calls, unloads the affected
 * plugins, replaces the process and proxy, and hands the startup lifecycle a predicate for those
 * plugins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Security.Policy;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using ZaldeVio.Framework.Common.Wrappers.Process;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Exceptions;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.Utility;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public class PluginHostProcess : IPluginHostProcess, IResettableProcess
    {
        /// <summary>
        /// Passed to the child as its PID argument.
        /// </summary>
        private static readonly int Pid = Process.GetCurrentProcess().Id;
        private static readonly string PluginsHostExecutable = GetZaldeVioApplicationName();

        private const string IpcTemplate = "ipc://{0}/{1}";
        private const string ObjectUri = "AppDomainManager.rem";

        /// <summary>
        /// Starts signaled; BlockRemoteCalls resets it while a restart runs, so CreateDomain and
        /// CollectGarbage wait instead of using a dying proxy.
        /// </summary>
        private readonly ManualResetEvent _safeToCallRemoteObject = new ManualResetEvent(true);

        private readonly string _dumpPath;
        private readonly ILogger _logger;
        private readonly IRemoting _remoting;
        private readonly IProcessFactory _processFactory;
        private readonly IPluginsManager _pluginsManager;
        private readonly IPluginLifecycle _startupLifecycle;

        private readonly ResettableLazy<IProcess> _process;
        private readonly ResettableLazy<IAppDomainFactory> _factory;

        private string _currentAppDomainFactoryUri;

        /// <summary>
        /// Not readonly because UnloadPluginsAndRestartProcess swaps it for an empty queue.
        /// </summary>
        private ConcurrentQueue<IAppDomainWrapper> _appDomains = new ConcurrentQueue<IAppDomainWrapper>();

        public PluginHostProcess(string dumpPath, ILogger logger, IRemoting remoting, IProcessFactory processFactory, IPluginsManager pluginsManager, IPluginLifecycle startupLifecycle)
        {
            Timeout = TimeSpan.FromMinutes(1);

            _dumpPath = dumpPath;
            _logger = logger;
            _remoting = remoting;
            _processFactory = processFactory;
            _pluginsManager = pluginsManager;
            _startupLifecycle = startupLifecycle;

            // ExecutionAndPublication lets only one thread run StartProcess or
            // CreateAppDomainFactory even when several hit Value at once.
            _process = new ResettableLazy<IProcess>(StartProcess, LazyThreadSafetyMode.ExecutionAndPublication);
            _factory = new ResettableLazy<IAppDomainFactory>(CreateAppDomainFactory, LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public TimeSpan Timeout { get; set; }
        /// <summary>
        /// Stays null until the process has been started; reading it never starts one.
        /// </summary>
        public int? ProcessId => _process.IsValueCreated? (int?)_process.Value.Id : null;

        public void Restart()
        {
            // The gate is closed only while the wrapped function runs, and the startup lifecycle
            // decides when that happens.
            var unloadPluginsAndRestartProcess = BlockRemoteCalls(UnloadPluginsAndRestartProcess);
            _startupLifecycle.Execute(unloadPluginsAndRestartProcess);
        }

        /// <summary>
        /// Only instances whose Domain equals a wrapper in the current queue; after a restart the
        /// queue is empty, so instances from old domains drop out.
        /// </summary>
        public IEnumerable<PluginInstance> PluginInstances => _pluginsManager.PluginInstances
            .Where(instance => _appDomains.Any(wrapper => instance.Domain == wrapper)).ToArray();

        public IAppDomainWrapper CreateDomain(string friendlyName, Evidence securityInfo, AppDomainSetup info)
        {
            _safeToCallRemoteObject.WaitOne();
            // The first access starts the child process and connects to its factory, which can
            // throw if startup fails.
            var factory = _factory.Value;

            _logger.WriteDebug($"Creating application domain named '{friendlyName}' in child process with ID '{_process.Value.Id}'");
            Guid guid = factory.CreateDomain(friendlyName, securityInfo, info);

            var wrapper = new AppDomainFromPluginHostProcessWrapper(friendlyName, guid, info, factory);
            _appDomains.Enqueue(wrapper);
            return wrapper;
        }

        public void CollectGarbage()
        {
            _safeToCallRemoteObject.WaitOne();
            _factory.Value.CollectGarbage();
        }

        private IProcess StartProcess()
        {
            IProcess process = _processFactory.Create();
            var pluginsInitializeEventGuid = Guid.NewGuid().ToString();
            var pluginsInitializeEventName = "ZaldeVio_PluginsInitializeEvent_{0}".Fmt(pluginsInitializeEventGuid);

            // Stored so CreateAppDomainFactory, which runs after this method, connects to the
            // child just started.
            _currentAppDomainFactoryUri = IpcTemplate.Fmt(pluginsInitializeEventGuid, ObjectUri);

            var arguments = new Dictionary<string, object> { { "PID", Pid }, { "PortName", pluginsInitializeEventGuid }, { "ObjectUri", ObjectUri }, 
                { "MiniDumpOutput", _dumpPath}, { "InitializeEventName", pluginsInitializeEventName } };

            
            // Each pair becomes a quoted "-Key=Value" token joined by spaces, e.g. "-PID=1234"
            // "-PortName=<guid>"; standard error is redirected and logged.
            process.StartInfo = new ProcessStartInfo
            {
                ErrorDialog = false,
                CreateNoWindow = false,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = false,
                FileName = PluginsHostExecutable,
                Arguments = string.Join(" ", arguments.Select(kvp => "\"-{0}={1}\"".Fmt(kvp.Key, kvp.Value.ToString())))
            };
            // Needed for the Exited event to be raised.
            process.EnableRaisingEvents = true;
            process.ErrorDataReceived += OnErrorDataReceived;

            // The named event exists before the child starts, so the child can open and signal it
            // once its server is ready.
            using (var waitForRemoteServerHandle = new ManualResetEvent(false))
            using (var possibleExitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, pluginsInitializeEventName))
            {
                process.Start();
                _logger.WriteDebug($"Started child '{PluginsHostExecutable}' process with ID '{process.Id}'.");
                process.BeginErrorReadLine();

                // The child's process handle, not owned here, makes this handle signal if the
                // child exits before it becomes ready.
                waitForRemoteServerHandle.SafeWaitHandle = new SafeWaitHandle(process.Handle, false);

                // Neither readiness nor exit within Timeout means startup failed.
                if (!new WaitHandle[] { possibleExitHandle, waitForRemoteServerHandle }.WaitAny(Timeout))
                    throw new PluginHostProcessException("Process has not initialized within allowed time ({0})".Fmt(Timeout));
            }

            // An exited child means the process-handle wait, not the ready event, ended the wait.
            if (process.HasExited)
                throw new PluginHostProcessException("Process could not be started.");

            // Exited is hooked only after a successful start, so a child dying during startup
            // throws instead of triggering Restart.
            process.Exited += OnExited;
            return process;
        }

        private IAppDomainFactory CreateAppDomainFactory()
        {
            //possibly could fail, let lazy value raise exception
            _process.Initialize();

            // GetObject yields a proxy without contacting the child; connection errors surface on
            // the first remote call.
            _remoting.RegisterIpcChannel();
            return _remoting.GetObject<IAppDomainFactory>(_currentAppDomainFactoryUri);
        }

        private void OnExited(object sender, EventArgs eventArgs)
        {
            // A child that exits on its own triggers the same restart path as a manual restart.
            Restart();
        }

        private void ReinitializeProcess()
        {
            using (var process = _process.Value)
            {
                if (process.HasExited)
                {
                    _logger.WriteDebug("Plugin Host Process has exited with code {0}.".Fmt(process.ExitCode));
                }
                else
                {
                    _logger.WriteDebug("Terminating Plugin Host Process.");
                    process.Kill();
                }
                // Handlers are detached so the disposed process no longer raises events into this
                // instance.
                process.Exited -= OnExited;
                process.ErrorDataReceived -= OnErrorDataReceived;
            }

            // After Reset, the next access to either lazy value starts a new child and fetches a
            // proxy at the new URI.
            _process.Reset();
            _factory.Reset();
        }

        private T BlockRemoteCalls<T>(Func<T> func)
        {
            try
            {
                _safeToCallRemoteObject.Reset();
                return func();
            }
            finally
            {
                // Runs even if func throws, so callers waiting on the gate are never left blocked.
                _safeToCallRemoteObject.Set();
            }
        }

        private Func<PluginInstance, bool> UnloadPluginsAndRestartProcess()
        {
            // The atomic swap snapshots the current domains; domains created later belong to the
            // new process.
            var affectedAppDomains = Interlocked.Exchange(ref _appDomains, new ConcurrentQueue<IAppDomainWrapper>());

            var affectedInstances = _pluginsManager.PluginInstances
                .Where(instance => affectedAppDomains.Any(wrapper => instance.Domain == wrapper)).ToArray();

            // Names take the form NodeName.ShortName, separated by commas.
            var listOfPlugins = affectedInstances.Select(a => "{0}.{1}".Fmt(a.Context.NodeName, a.Descriptor.ShortName)).Join(", ");
            _logger.WriteDebug("The following plugins will be restarted: {0}".Fmt(listOfPlugins));

            // Matches only instances in the snapshot, so the same predicate can pick out those
            // plugins again after the restart.
            Func<PluginInstance, bool> predicate = instance => affectedInstances.Any(affected => instance == affected);

            // Plugins are unloaded while the old child still runs, before it is killed.
            _pluginsManager.UnloadSome(predicate);
            ReinitializeProcess();

            return predicate;
        }

        private void OnErrorDataReceived(object sender, DataReceivedEventArgs eventArgs)
        {
            // Blank or whitespace-only lines from standard error are not logged.
            if (!string.IsNullOrWhiteSpace(eventArgs?.Data))
            {
                _logger.Write(MicrokernelLogs.PluginProcessError, eventArgs.Data);
            }
        }

        /// <summary>
        /// Takes the first known name the current process name starts with, ignoring case, and adds
        /// ".exe"; a process name matching none falls back to the first entry.
        /// </summary>
        private static string GetZaldeVioApplicationName()
        {
            var currentProcessName = Process.GetCurrentProcess().ProcessName;
            var knownApps = new[]
            {
                "ZaldeVio.App",
                "ZaldeVio.Console",
                "ZaldeVio.Service"
            };

            var app = knownApps.FirstOrDefault(a => currentProcessName.StartsWith(a, StringComparison.InvariantCultureIgnoreCase));
            return "{0}.exe".Fmt(app ?? knownApps.First());
        }
    }
}
