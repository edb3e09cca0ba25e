namespace ZaldeVio.Framework.Microkernel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using JetBrains.Annotations;
    using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
    using Logging;
    using Framework.Logging;
    using Microkernel.Extensions;
    using MiniDump;
    using Network;
    using ZaldeVioDiagnostics;
    using PerfCounters.Internals;
    using Plugins;
    using Processes;
    using ProductSpecification;
    using Text;
    using Threading;
    using Topology;
    using Win32;
    using Wrappers.Registry;
    using RemoteInstanceInfo = InternalServices.RemoteInstanceInfo;
    using RemotePluginInfo = InternalServices.RemotePluginInfo;
    using RouteInfo = InternalServices.RouteInfo;
    using Node = InternalServices.Topology.Node;

    /// <summary>
    /// Implements a managed NP# microkernel for running NP# applications.
    /// </summary>
    [Export(typeof (ZaldeVioMicrokernel))]
    [Export(typeof (InternalServices.Topology.ITopology))]
    [Export(typeof (InternalServices.IMicrokernel))]
    [Export(typeof (DependencyResolver.IResolverProvider))]
    [Export(typeof(IMicrokernelInstance))]
    public class ZaldeVioMicrokernel : MarshalByRefObject, InternalServices.IMicrokernel, IMicrokernelInstance, DependencyResolver.IResolverProvider, InternalServices.Topology.ITopology, IDisposable
    {
        #region Fields

        private static readonly Type MicrokernelContractType = typeof (InternalServices.IMicrokernel);
        private static readonly Type TopologyContractType = typeof (InternalServices.Topology.ITopology);
        /// <summary>
        /// Static, so development plugins to run are shared by every microkernel in the AppDomain
        /// and accumulate across starts.
        /// </summary>
        private static readonly List<PluginDescriptor> DevPluginsToRun = new List<PluginDescriptor>();
        private const string PluginsFolder = "plugins";
        private const string RegistryKey = @"SOFTWARE\BribeRix\NP6";
        internal Mutex Mutex;
        private readonly AutoResetEvent _stopEvent = new AutoResetEvent(false);
        private readonly ManualResetEvent _stoppedEvent = new ManualResetEvent(true);
        private int _stopping;
        private readonly MicrokernelPerfCountersHolder _counters = new MicrokernelPerfCountersHolder();
        private bool _disposed;
        private int _exitCode;
        private string[] _arguments;
        private readonly Lazy<Version> _lazyProductVersion = new Lazy<Version>(GetProductVersion);
        private InternalServices.Topology.TopologyData _topologyData;

        [Import]
        internal Wrappers.Registry.IRegistry Registry { get; set; } = EmptyRegistry.Instance;

        [Import]
        internal MiniDump.ICrashHandler CrashHandler { get; set; } = NullCrashHandler.Instance;

        [Import]
        internal Splash.ISplashScreen SplashScreen { get; set; } = Splash.NullSplashScreen.Instance;

        #endregion

        #region Construction

        private ZaldeVioMicrokernel()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after this <see cref="Microkernel"/> has started.
        /// </summary>
        public event Action Started;

        /// <summary>
        /// Raised when this <see cref="Microkernel"/> has made significant progress while starting.
        /// </summary>
        public event Action StartProgressMade;

        /// <summary>
        /// Raised when this <see cref="Microkernel"/> is stopping.
        /// </summary>
        public event Action Stopping;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the logger used to log relevant entries about the Microkernel.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        [Import]
        internal Framework.Logging.ILogger Log { get; set; }

        /// <summary>
        /// Gets the plug-ins finder.
        /// </summary>
        /// <value>
        /// The plug-ins finder.
        /// </value>
        [Import]
        internal Plugins.IPluginsFinder PluginsFinder { get; set; }

        /// <summary>
        /// Gets the plug-ins manager.
        /// </summary>
        /// <value>
        /// The plug-ins manager.
        /// </value>
        [Import]
        internal Plugins.IPluginsManager PluginsManager { get; set; }

        /// <summary>
        /// Gets the failover manager.
        /// </summary>
        /// <value>
        /// The failover manager.
        /// </value>
        [Import]
        internal Failover.IFailoverManager FailoverManager { get; set; }

        /// <summary>
        /// Gets the microkernel logger.
        /// </summary>
        /// <value>
        /// The microkernel logger.
        /// </value>
        [Import]
        internal Logging.IMicrokernelLogger MicrokernelLog { get; set; }

        /// <summary>
        /// Gets the system properties.
        /// </summary>
        /// <value>The system properties.</value>
        [Import]
        internal InternalServices.ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Gets the microkernel service that handles HTTP communication between microkernels.
        /// </summary>
        /// <value>The microkernel service.</value>
        [Import]
        internal Network.IMicrokernelService MicrokernelService { get; set; }

        /// <summary>
        /// Gets the configuration manager.
        /// </summary>
        /// <value>
        /// The configuration manager.
        /// </value>
        [Import]
        internal Framework.Configuration.IConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Gets the resolved instance factory.
        /// </summary>
        /// <value>The resolved instance factory.</value>
        [Import]
        internal Topology.IResolvedInstanceFactory ResolvedInstanceFactory { get; set; }

        /// <summary>
        /// Gets the product specification manager.
        /// </summary>
        /// <value>The product specification manager.</value>
        [Import]
        internal ProductSpecification.IProductSpecificationManager ProductSpecificationManager { get; set; }

        /// <summary>
        /// Gets the startup plugin lifecycle builder factory.
        /// </summary>
        /// <value>The startup plugin lifecycle builder.</value>
        [Import]
        internal IStartupPluginLifecycleBuilderFactory StartupPluginLifecycleBuilderFactory { get; set; }

        /// <summary>
        /// Gets the topology builder.
        /// </summary>
        /// <value>The topology builder.</value>
        [Import]
        internal Topology.ITopologyBuilder TopologyBuilder { get; set; }

        /// <summary>
        /// Gets the restarter process launcher factory.
        /// </summary>
        /// <value>The restarter process launcher factory.</value>
        [Import]
        internal IRestarterProcessLauncherFactory RestarterProcessLauncherFactory { get; set; }

        /// <summary>
        /// Gets the extensions.
        /// </summary>
        /// <value>The extensions.</value>
        [ImportMany]
        [UsedImplicitly]
        internal IMicrokernelExtension[] Extensions { get; set; }

        /// <summary>
        /// Gets or sets the installed plugins.
        /// </summary>
        /// <value>
        /// The installed plugins.
        /// </value>
        public List<PluginDescriptor> InstalledPlugins { get; set; }

        /// <summary>
        /// Gets or sets the resolved instance.
        /// </summary>
        /// <value>
        /// The resolved instance.
        /// </value>
        public InternalServices.Topology.ResolvedInstance ResolvedInstance { get; set; }

        /// <summary>
        /// Gets the composition container.
        /// </summary>
        /// <value>The composition container.</value>
        public CompositionContainer CompositionContainer { get; private set; }

        /// <summary>
        /// Gets the product information including this Microkernel and Product versions and all Plugin versions installed.
        /// </summary>
        /// <value>The product information.</value>
        public ProductInformation ProductInformation => new ProductInformation
                                                        {
                                                            ProductVersion = ProductVersion,
                                                            MicrokernelVersion = MicrokernelVersion,
                                                            Plugins = InstalledPlugins.NullAsEmpty().Select(descriptor => new PluginInformation(descriptor)).ToArray()
                                                        };

        /// <summary>
        /// Gets the startup time of the microkernel.
        /// </summary>
        /// <value>The startup time.</value>
        public TimeSpan StartupTime { get; private set; }

        #endregion

        #region Static properties

        private static Version MicrokernelVersion => Assembly.GetExecutingAssembly().GetName().Version;

        private Version ProductVersion => _lazyProductVersion.Value;

        #endregion

        #region MarshalByRefObject

        /// <inheritdoc />
        public override object InitializeLifetimeService()
        {
            // A null lease keeps this remoted object alive for the whole AppDomain lifetime
            // instead of expiring after the default lease.
            return null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the program arguments.
        /// </summary>
        /// <returns>The program arguments.</returns>
        public string[] GetProgramArguments()
        {
            return _arguments;
        }

        /// <summary>
        /// Gets all plugins found in the file system.
        /// </summary>
        /// <returns>The installed plugins.</returns>
        public IEnumerable<PluginDescriptor> GetInstalledPlugins()
        {
            return InstalledPlugins;
        }

        /// <summary>
        /// Adds a plugin to be loaded on the topology (singleton for the node or service and instance).
        /// </summary>
        /// <param name="pluginName">Name of the plugin assembly (excluding the .dll extension).</param>
        /// <param name="nodeName">Name of the logical node name.</param>
        /// <param name="waitPluginCreation">Specify if should wait for plugin creation or not.</param>
        /// <param name="loadSingleInstance">if set to <c>true</c> will load only one instance of the plugin on the topology.</param>
        /// <remarks>
        /// May be called only for nodes or services that does not know if it is localled homed or compiled on the topology, which do not have the plugin loaded on topology or do not already exist.
        /// Plugins configured on the topology file (<c>topology.xml</c>) cannot receive additional plugins.
        /// </remarks>
        public void AddPluginOnTopology(string pluginName, [CanBeNull] string nodeName = null, bool waitPluginCreation = false, bool loadSingleInstance = false)
        {
            AddPluginOnTopology(pluginName, nodeName, waitPluginCreation, new PluginTopologyOptions(false, true, loadSingleInstance));
        }

        /// <summary>
        /// Adds a plugin to be loaded on the topology (singleton for the node or service and instance).
        /// </summary>
        /// <param name="pluginName">Name of the plugin assembly (excluding the .dll extension).</param>
        /// <param name="nodeName">Name of the logical node name.</param>
        /// <param name="waitPluginCreation">Specify if should wait for plugin creation or not.</param>
        /// <param name="options">The plugin options to be applied on the topology.</param>
        /// <remarks>
        /// May be called only for nodes or services that does not know if it is localled homed or compiled on the topology, which do not have the plugin loaded on topology or do not already exist.
        /// Plugins configured on the topology file (<c>topology.xml</c>) cannot receive additional plugins.
        /// </remarks>
        public void AddPluginOnTopology(string pluginName, [CanBeNull] string nodeName = null, bool waitPluginCreation = false, PluginTopologyOptions options = null)
        {
            // A null options argument is treated as default options.
            options = options ?? new PluginTopologyOptions();
            TopologyRegistration registration = GetTopologyRegistration(pluginName, nodeName, options);
            // The default struct has HasToRegister false, which covers both "plugin not installed"
            // and "already present with single-instance".
            if (!registration.HasToRegister)
            {
                return;
            }

            // Registrations are lazy; they are enumerated here, and each yields a new
            // PluginContext per descriptor.
            AddPluginsOnTopology(registration.TopologySet, registration.Registrations);
            OnTopologyChanged(new InternalServices.Topology.TopologyChangedEventArgs());

            // Waiting resolves plugins on the caller thread; otherwise resolution runs on the
            // thread pool and exceptions are not observed here.
            if (waitPluginCreation)
            {
                PluginsManager.ResolveAll();
                return;
            }

            TaskEx.Run(PluginsManager.ResolveAll);
        }

        /// <summary>
        /// Adds the peripheral plugin on topology.
        /// </summary>
        /// <param name="pluginAssembly">The plugin assembly.</param>
        /// <param name="driverAssembly">The driver assembly.</param>
        /// <param name="peripheralType">Type of the peripheral.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="waitPluginCreation">if set to <c>true</c> [wait plugin creation].</param>
        /// <param name="options">Specify the topology options for this plugin.</param>
        public void AddPeripheralPluginOnTopology(string pluginAssembly, string driverAssembly, string peripheralType, [CanBeNull] string nodeName = null, bool waitPluginCreation = false, PeripheralPluginTopologyOptions options = null)
        {
            options = options ?? new PeripheralPluginTopologyOptions();
            // An existing peripheral matches on type, driver and service logical name together;
            // only when none matches is a new one added with the option parameters.
            InternalServices.Topology.Peripheral existingPeripheral = ResolvedInstance.Peripherals.FirstOrDefault(a => a.Type == peripheralType && a.Driver == driverAssembly && a.LogicalName == options.ServiceLogicalName);
            if (existingPeripheral == null)
            {
                var peripheral = new InternalServices.Topology.Peripheral(peripheralType, driverAssembly, null, options.ServiceLogicalName);
                options.Parameters.ForEach(peripheral.Parameters.Add);
                ResolvedInstance.Peripherals.Add(peripheral);
            }

            // Passes the peripheral options, since they are also plugin topology options.
            AddPluginOnTopology(pluginAssembly, nodeName, waitPluginCreation, options);
        }

        /// <summary>
        /// Stops this <see cref="Microkernel"/>.
        /// </summary>
        /// <param name="exitCode">The process exit code.</param>
        public void Stop(int exitCode = Win32.ExitCodes.Success)
        {
            // The exit code is stored before signalling, so Run returns the right value once it
            // wakes.
            _exitCode = exitCode;
            // An auto-reset event releases a single waiter, so only one Run loop wakes per Stop
            // call.
            _stopEvent.Set();
            FireStopping();
        }

        /// <summary>
        /// Restarts this microkernel by creating a process that waits for the parent process exit.
        /// </summary>
        public void Restart()
        {
            // The helper process is launched before stopping, so it is already waiting when this
            // process exits.
            IRestarterProcessLauncher launcher = RestarterProcessLauncherFactory.CreateNew();
            launcher.Launch();

            Stop();
        }

        /// <summary>
        /// Gets the instances known to this instance, from the configuration (topology.xml) or registration.
        /// </summary>
        /// <returns>The known instances.</returns>
        public IEnumerable<RemoteInstanceInfo> GetRemoteInstances()
        {
            return (from remoteInstance in MicrokernelService.GetKnownInstances()
                    select new RemoteInstanceInfo
                           {
                               HttpUri = remoteInstance.RemoteHttpUri, 
                               LastContactUtc = remoteInstance.LastContactUtc, 
                               Name = remoteInstance.InstanceName, 
                               Plugins = (from remotePlugin in remoteInstance.Plugins
                                          select new RemotePluginInfo
                                                 {
                                                     AssemblyFile = remotePlugin.AssemblyFile, 
                                                     NodeName = remotePlugin.NodeName, 
                                                     ServiceLogicalName = remotePlugin.ServiceLogicalName, 
                                                     ShortName = remotePlugin.ShortName, 
                                                     Version = remotePlugin.Version, 
                                                     WebHostPath = remotePlugin.WebHostPath, 
                                                     Alias = remotePlugin.Alias
                                                 }).ToList()
                           }).ToList();
        }

        /// <summary>
        /// Registers an instance from other topology.
        /// </summary>
        /// <param name="name">The instance name.</param>
        /// <param name="host">The host name (with optional port).</param>
        public void RegisterInstanceFromOtherTopology(string name, string host)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Name cannot be null or empty.", nameof(name));
            }

            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException("Host cannot be null or empty.", nameof(host));
            }

            // Only name and host are known for an instance from another topology; it is registered
            // like a manually configured one.
            var instance = new InternalServices.Topology.Instance(name, null, null, host);
            RegisterManuallyConfiguredInstance(ResolvedInstance.Instance.Name, instance);
        }

        /// <summary>
        /// Registers routes locally. Those routes are the instances that will receive messages sent by this instance.
        /// </summary>
        /// <param name="routes">The route information.</param>
        public void RegisterRoutes(IEnumerable<RouteInfo> routes)
        {
            // The sequence is materialized first, so it is enumerated only once.
            routes.ToList().ForEach(RegisterRoute);
        }

        /// <summary>
        /// Refreshes the promotion or demotion of plugins among nodes.
        /// </summary>
        public void RefreshPlugins()
        {
            FailoverManager.PromoteOrDemotePlugins();
        }

        /// <summary>
        /// Disables the fail-over for a given node.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        public void DisableFailoverForNode(string nodeName)
        {
            InternalServices.Topology.ResolvedNode resolvedNode = GetOrAddDynamicNode(nodeName);
            resolvedNode.Node.DisableFailover();
        }

        #endregion

        #region IResolver implementation

        /// <inheritdoc />
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            // Only the microkernel and topology contracts are resolved; every other type yields
            // null.
            if (typeof (T) == MicrokernelContractType)
            {
                return this as T;
            }

            if (typeof (T) == TopologyContractType)
            {
                // A new proxy is returned on every call instead of this instance.
                return new Topology.TopologyProxy(this) as T;
            }

            return default(T);
        }
        #endregion

        #region ITopology implementation

        /// <inheritdoc />
        public event EventHandler<InternalServices.Topology.TopologyChangedEventArgs> TopologyChanged;

        /// <inheritdoc />
        public InternalServices.Topology.ResolvedInstance GetResolvedInstance()
        {
            return ResolvedInstance;
        }

        /// <summary>
        /// Notifies the topology change to all subscribers, removing those that failed.
        /// </summary>
        /// <param name="args">The topology change arguments.</param>
        public void OnTopologyChanged(InternalServices.Topology.TopologyChangedEventArgs args)
        {
            // InvokeAll yields the handlers that failed; each of those is unsubscribed, so a
            // failing subscriber is called only once.
            foreach (EventHandler<InternalServices.Topology.TopologyChangedEventArgs> handler in TopologyChanged.InvokeAll(this, args))
            {
                TopologyChanged -= handler;
            }
        }

        /// <inheritdoc />
        public void UpdateEndpointPeripherals(string endpointId, IEnumerable<InternalServices.Topology.EndpointPeripheral> endpointPeripherals)
        {
            try
            {
                // Watching is paused so this process's own topology write does not trigger a
                // second reload; the finally block re-enables it even if the update throws.
                TopologyBuilder.StopWatchingChanges();
                TopologyBuilder.UpdateEndpointPeripherals(endpointId, endpointPeripherals);
                UpdateTopology();
            }
            finally
            {
                TopologyBuilder.WatchForChanges();
            }
        }

        /// <inheritdoc />
        public InternalServices.Topology.ResolvedEndpoint ResolveEndpoint(string endpointId, string hardwareTypeName)
        {
            return ResolvedInstanceFactory.ResolveEndpoint(endpointId, hardwareTypeName, _topologyData);
        }

        #endregion

        #region Finalization

        /// <summary>
        /// Disposes the microkernel instance.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set before stopping, so a repeated Dispose call during shutdown returns
            // at once.
            _disposed = true;
            _stopEvent.Set();
            StopSynchronously();
            // Waits until a stop has fully completed. StopSynchronously sets this event itself, so
            // this only blocks while another stop is still running.
            _stoppedEvent.WaitOne();

            if (Mutex != null)
            {
                Mutex.Dispose();
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Creates a new instance of a <see cref="Microkernel" />.
        /// </summary>
        /// <returns>A new instance of a <see cref="Microkernel" />.</returns>
        public static ZaldeVioMicrokernel CreateNew()
        {
            return CreateNew(null);
        }

        /// <summary>
        /// Creates a new instance of a <see cref="Microkernel" /> with the given compose parts.
        /// </summary>
        /// <param name="container">The composition container.</param>
        /// <returns>A new instance of a <see cref="Microkernel" />.</returns>
        public static ZaldeVioMicrokernel CreateNew(CompositionContainer container)
        {
            // Without a container, every ZaldeVio.*.dll in the working directory is scanned; the
            // second argument makes the container thread-safe.
            container = container ?? new CompositionContainer(new DirectoryCatalog(".", "ZaldeVio.*.dll"), true);
            var microkernel = new ZaldeVioMicrokernel();
            // Imports are satisfied here; properties keep their null-object defaults when no
            // export is found.
            AttributedModelServices.ComposeParts(container, microkernel);
            microkernel.CompositionContainer = container;

            return microkernel;
        }

        #endregion

        #region Running & stopping

        /// <summary>
        /// Runs the Microkernel synchronously until a stop signal is received.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The <see cref="Microkernel" /> exit code.</returns>
        public int Run(string[] args)
        {
            Start(args);
            // Blocks until Stop sets the event, from any thread or from a failed Start.
            _stopEvent.WaitOne();
            // Shutdown runs on the thread that called Run, after the wait returns.
            StopSynchronously();

            return _exitCode;
        }

        /// <summary>
        /// Shuts down all plug-ins synchronously.
        /// </summary>
        public void StopSynchronously()
        {
            if (Interlocked.Exchange(ref _stopping, 1) == 1)
            {
                // Another stop runs or has run: returns once it has ended.
                _stoppedEvent.WaitOne();
                return;
            }
            // Plugins are stopped and unloaded before extensions, since extensions may provide
            // services that plugins use while stopping.
            Log.WriteDebug("Stopping microkernel...");
            PluginsManager.StopAll();
            PluginsManager.UnloadAll();
            Log.WriteDebug("Unloaded all plugins, stopping extensions...");

            // Reverse priority order relative to startup; failures are logged and ignored so every
            // extension gets a chance to stop.
            foreach (IMicrokernelExtension extension in Extensions.OrderByPriority(false))
            {
                string extensionName = extension.GetType().Name;
                Log.WriteDebug("Stopping extension: {0}".Fmt(extensionName));
                try
                {
                    extension.OnMicrokernelStopping();
                }
                catch (Exception ex)
                {
                    Log.WriteDebug("Error during extension \"{0}\" stop. This will be ignored.".Fmt(extensionName), ex);
                }
            }

            Log.WriteDebug("Microkernel stopped!");
            // The microkernel log is disposed last, after the final debug entry.
            MicrokernelLog.Dispose();
            PerfCounterWrapperSelector.PerformanceCounter.Dispose();
            // Signals Dispose, which waits on this event.
            _stoppedEvent.Set();
        }

        /// <summary>
        /// Starts the microkernel.
        /// </summary>
        public void Start(string[] args)
        {
            bool logInitialized = false;
            Stopwatch startupWatch = Stopwatch.StartNew();
            try
            {
                // The stopped event is reset first, so Dispose blocks until StopSynchronously has
                // run again for this start.
                _stoppedEvent.Reset();
                Interlocked.Exchange(ref _stopping, 0);

                _arguments = args;

                // Enables per-AppDomain CPU and memory monitoring before any plugin code runs
                // (Mono has no monitoring and throws NotImplementedException).
                Utils.IgnoreErrors(() => AppDomain.MonitoringIsEnabled = true);
                _counters.MicrokernelElapsedTime.Get().Register();

                SetSystemProperties();
                string instanceName = SystemProperties.Get(DefaultSystemProperties.InstanceName);

                if (SystemProperties.Get("ShowSplash", true))
                {
                    SplashScreen.ShowSplashScreen();
                }

                SplashScreen.AddStatusText("Starting NP# version {0}. Instance name: {1}".Fmt(MicrokernelVersion, instanceName));
                SplashScreen.AddStatusText("Initializing logs...");

                // From here on, failures are logged and turned into a normal Stop. Before this
                // point, the exception is rethrown with exit code 2 because there is no log to
                // write to.
                MicrokernelLog.Initialize();
                logInitialized = true;

                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                // The mutex name is derived from a hash of the instance name, so any instance
                // name, however long or whatever its characters, maps to a fixed-length, valid
                // kernel object name.
                string mutexName = CreateInstanceMutexName(instanceName);

                // Only the presence of an existing mutex matters here. If it can be opened,
                // another process already runs this instance, so startup stops with an error code
                // before taking any ownership.
                try
                {
                    using (Mutex.OpenExisting(mutexName))
                    {
                        Log.Write(LogEntryIds.ApplicationAlreadyRunning, instanceName);
                        Stop(ExitCodes.Error);
                        return;
                    }
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                }

                // The mutex is created already owned and kept in a field until Dispose. Releasing
                // it earlier would let a second process pass the check above.
                Mutex = new Mutex(true, mutexName);

                string productVersion = ProductVersion?.ToString() ?? "unknown";

                Log.Write(
                    LogEntryIds.MicrokernelStarting, 
                    MicrokernelVersion, 
                    instanceName, 
                    productVersion);

                if (!CrashHandler.InstallUnhandledExceptionFilter(MicrokernelLog.OutputFolder))
                {
                    Log.WriteDebug(
                        "Unable to install the 'Unhandled Exception Filter' (application crashes will not generate a dump file). " +
                        "GetLastError result: {0}".Fmt(Marshal.GetLastWin32Error()));
                }

                SplashScreen.AddStatusText("Product version: {0}".Fmt(productVersion));
                FireStartProgressMade();

                _counters.ApplicationRestarts.Get().IncrementBy(1L);

                // Worker and completion-port thread minimums are raised before plugins start, so
                // early bursts of work do not wait on thread pool growth.
                ThreadPoolConfigurator.Configure(800, 1000);

                SplashScreen.AddStatusText("Validating NP# Product...");
                bool productIsValid = ProductSpecificationManager.IsValid;
                SplashScreen.AddStatusText(productIsValid
                                               ? "NP# Product is valid!"
                                               : "NP# Product does not match the product specification!");

                SplashScreen.AddStatusText("Finding plugins...");
                // The plugins folder must be registered as a valid item directory before plugins
                // are found, so product validation accepts them.
                ProductSpecificationManager.AddValidItemDirectory(new DirectoryInfo(PluginsFolder));
                InstalledPlugins = PluginsFinder.FindPlugins(PluginsFolder).ToList();
                // Development plugins are appended to InstalledPlugins, so they must be found
                // after the regular scan replaces the list.
                FindDevelopmentPlugins();
                Log.WriteDebug("Found {0} plugins available".Fmt(InstalledPlugins.Count));

                SplashScreen.AddStatusText("Found {0} plugins available".Fmt(InstalledPlugins.Count));

                FireStartProgressMade();

                // The topology needs the full installed plugin list, including development
                // plugins, to resolve which plugins run on this instance.
                _topologyData = LoadTopologyData();
                ResolvedInstance = ResolveInstance(_topologyData, InstalledPlugins);

                RegisterManuallyConfiguredInstances(ResolvedInstance.Instance.Name, _topologyData.Instances);
                FireStartProgressMade();

                // The change handler is attached before watching starts, so no change notification
                // is missed.
                TopologyBuilder.Changed += UpdateTopology;
                TopologyBuilder.WatchForChanges();

                // Extensions start in priority order and stop in the reverse order in
                // StopSynchronously. An extension exception here aborts startup, unlike during
                // stop.
                foreach (IMicrokernelExtension extension in Extensions.OrderByPriority(true))
                {
                    string message = "Starting extension: {0}".Fmt(extension.GetType().Name);
                    Log.WriteDebug(message);
                    SplashScreen.AddStatusText(message);
                    extension.OnMicrokernelStarting();
                    FireStartProgressMade();
                }

                // Configuration from arguments is applied before plugins are registered, so
                // plugins see it when created.
                ConfigurationManager.AddFromArguments(args);
                RegisterPlugins(ResolvedInstance);
                // Development plugins are registered after topology plugins, so a topology entry
                // takes its place first.
                RegisterDevelopmentPlugins();

                // StartupTime measures up to plugin registration only; creating and starting the
                // plugins in the lifecycle below is not included.
                startupWatch.Stop();
                StartupTime = startupWatch.Elapsed;

                BuildStartupPluginLifecycle().Execute();

                Log.Write(LogEntryIds.MicrokernelStarted);
                _counters.MicrokernelElapsedTime.Get().Register();
                SplashScreen.AddStatusText("NP# has started!");
                FireStarted();
            }
            catch (Exception e)
            {
                if (logInitialized)
                {
                    string fullMessage = "{0} - {1}".Fmt(e.GetType().Name, e.Message);
                    Log.Write(
                        LogEntryIds.MicrokernelStartFailed, 
                        fullMessage);
                    Log.WriteDebug("Fatal error on microkernel startup", e);
                    Stop(ExitCodes.Error);
                }
                else
                {
                    Stop(2);
                    throw;
                }
            }
            finally
            {
                // The splash is closed on every path, including failure and the already-running
                // return.
                SplashScreen.CloseSplashScreen();
            }
        }

        #endregion

        #region Startup sequence

        internal InternalServices.Topology.TopologyData LoadTopologyData()
        {
            XElement topology = TopologyBuilder.Build();
            if (topology != null)
            {
                return InternalServices.Topology.TopologyData.FromXml(topology);
            }

            Log.WriteDebug("Using default topology data (topology.xml not found)");

            return InternalServices.Topology.TopologyData.CreateDefault(SystemProperties.Get(DefaultSystemProperties.InstanceName));
        }

        internal InternalServices.Topology.ResolvedInstance ResolveInstance(InternalServices.Topology.TopologyData topology, IEnumerable<PluginDescriptor> plugins)
        {
            string instanceName = SystemProperties.Get(DefaultSystemProperties.InstanceName);
            Log.WriteDebug($"Resolving topology information for instance: {instanceName}");

            InternalServices.Topology.ResolvedInstance resolvedInstance = ResolvedInstanceFactory.ResolveInstance(instanceName, topology, plugins);
            string nodeNames = string.Join(",", resolvedInstance.Nodes.Select(n => n.Node.Name));
            Log.WriteDebug($"Logical nodes configured on this instance: [{nodeNames}]");

            return resolvedInstance;
        }

        internal void RegisterManuallyConfiguredInstances(string localInstanceName, IEnumerable<InternalServices.Topology.Instance> instances)
        {
            instances.ForEach(i => RegisterManuallyConfiguredInstance(localInstanceName, i));
        }

        internal void RegisterPlugins(InternalServices.Topology.ResolvedInstance instance)
        {
            foreach (PluginDescriptor pluginDescriptor in instance.Plugins)
            {
                var context = new PluginContext(instance.Instance);
                PluginsManager.RegisterPlugin(pluginDescriptor, context);
            }

            // Flattens nodes, services and plugins, so each plugin gets a context with its own
            // node and service.
            foreach (var holder in instance.Nodes.SelectMany(node => node.Services, (node, service) => new {node, service}).SelectMany(a => a.service.Plugins, (a, descriptor) => new {a.node.Node, a.service.Service, descriptor}))
            {
                var context = new PluginContext(instance.Instance, holder.Node, holder.Service);
                PluginsManager.RegisterPlugin(holder.descriptor, context);
            }
        }

        private static Version GetProductVersion()
        {
            // A missing or unparsable product.version file gives a null version, shown as
            // "unknown" at startup.
            if (!File.Exists("product.version"))
            {
                return null;
            }

            Version productVersion;

            if (!Version.TryParse(File.ReadAllText("product.version"), out productVersion))
            {
                return null;
            }

            return productVersion;
        }

        private static InternalServices.Topology.ResolvedService GetOrAddDynamicService(InternalServices.Topology.ResolvedNode resolvedNode, string logicalName)
        {
            IList<InternalServices.Topology.ResolvedService> services = resolvedNode.Services;
            // Same comparer as for nodes; a blank logical name may match an existing service with
            // a blank name.
            InternalServices.Topology.ResolvedService existingService = services.FirstOrDefault(service => WhiteSpaceCultureInvariantStringComparer.Instance.Equals(service.Service.LogicalName, logicalName));
            if (existingService != null)
            {
                return existingService;
            }

            var resolvedService = new InternalServices.Topology.ResolvedService
                                  {
                                      Plugins = new HashSet<PluginDescriptor>(),
                                      Service = new InternalServices.Topology.Service(
                                          "(dynamic service type)",
                                          logicalName: logicalName)
                                  };
            services.Add(resolvedService);

            return resolvedService;
        }

        private void UpdateTopology()
        {
            Log.WriteDebug("Updating Topology.");
            _topologyData = LoadTopologyData();

            // The lock is taken on the current object, but the field is replaced inside it, so
            // later callers lock on the new object.
            lock (ResolvedInstance)
            {
                ResolvedInstance = ResolvedInstanceFactory.UpdateTopology(ResolvedInstance, _topologyData);
            }
            OnTopologyChanged(new InternalServices.Topology.TopologyChangedEventArgs());
        }

        /// <summary>
        /// Registers the manually configured instance.
        /// </summary>
        /// <param name="localInstanceName">Name of the local instance.</param>
        /// <param name="instance">The instance configured on topology file.</param>
        private void RegisterManuallyConfiguredInstance(string localInstanceName, InternalServices.Topology.Instance instance)
        {
            // The local instance and entries without a host are never registered as remote peers.
            if (instance.Name == localInstanceName || string.IsNullOrWhiteSpace(instance.Host))
            {
                return;
            }

            // The host string may carry a port ("name:8080"). Prefixing an arbitrary scheme lets
            // Uri split host and port; with no port given, Uri reports -1 for an unknown scheme.
            var fakeUri = new Uri("fake://" + instance.Host);
            Uri httpUri = MicrokernelService.GetMicrokernelUrl(fakeUri.Host, fakeUri.Port);

            var remoteInstance = new RemoteInstance
                                 {
                                     InstanceName = instance.Name, 
                                     RemoteHttpUri = httpUri, 
                                     IsManuallyConfigured = true, 
                                     LastContactUtc = DateTime.UtcNow
                                 };

            MicrokernelService.RegisterRemoteInstance(remoteInstance);
        }

        private void RegisterDevelopmentPlugins()
        {
            IEnumerable<PluginInstanceRegistration> registrations = GetRegistrations(DevPluginsToRun, new PluginTopologyOptions());
            AddPluginsOnTopology(ResolvedInstance.Plugins, registrations);
        }

        private void SetSystemProperties()
        {
            // Order sets precedence: defaults, then the machine host name as instance name, then
            // registry values, then command-line arguments. Each later step overrides the earlier
            // ones.
            SystemProperties.SetMany(DefaultSystemProperties.DefaultProperties);
            SystemProperties.Set(DefaultSystemProperties.InstanceName, Dns.GetHostName());

            using (IRegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKey))
            {
                if (key != null)
                {
                    // Registry values are stored as their ToString form, so non-string registry
                    // types arrive as text.
                    SystemProperties.SetMany(key.GetValues().ToDictionary(a => a.Key, a => a.Value.ToString()));
                }
            }

            // _arguments must already be assigned (Start does this first), otherwise arguments are
            // not applied.
            SystemProperties.AddFromArguments(_arguments);
        }

        private static string CreateInstanceMutexName(string instanceName)
        {
            // Example: each of the 16 hash bytes becomes two lowercase hex digits, so the suffix
            // is always 32 characters.
            using (MD5 md5 = MD5.Create())
            {
                byte[] buffer = md5.ComputeHash(Encoding.UTF8.GetBytes(instanceName));
                var stringBuilder = new StringBuilder();

                foreach (byte b in buffer)
                {
                    stringBuilder.Append(b.ToString("x2"));
                }

                var instanceHash = stringBuilder.ToString();

                // The Global prefix puts the mutex in the machine-wide namespace, so the
                // single-instance rule holds across user and terminal sessions, not only within
                // one session.
                return @"Global\ZaldeVio_InstanceMutex_{0}".Fmt(instanceHash);
            }
        }

        private void FindDevelopmentPlugins()
        {
            string devPlugins = SystemProperties.Get("DevPlugins");
            if (string.IsNullOrWhiteSpace(devPlugins))
            {
                return;
            }

            // Example: "A, B,,C" yields A, B and C; empty entries are dropped and names trimmed.
            devPlugins.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ForEach(FindDevelopmentPlugin);
        }

        private void FindDevelopmentPlugin(string devPluginName)
        {
            // A development plugin already installed is reused, and is searched for in development
            // folders only when it is absent.
            PluginDescriptor descriptor = InstalledPlugins.FirstOrDefault(d => d.ShortName.Equals(devPluginName, StringComparison.InvariantCultureIgnoreCase));
            descriptor = descriptor ?? GetDevelopmentPluginDescriptor(devPluginName);

            if (descriptor == null)
            {
                Log.WriteDebug("DEV plugin NOT FOUND: {0}".Fmt(devPluginName));
                return;
            }

            // Live reload applies to every development plugin found, based on one shared property.
            descriptor.IsLiveReloadEnabled = SystemProperties.Get("DevLiveReload", false);

            Log.WriteDebug("Registering DEV plugin on topology: {0}".Fmt(descriptor.AssemblyLocation));
            if (!InstalledPlugins.Contains(descriptor))
            {
                InstalledPlugins.Add(descriptor);
            }

            // Names with a star and infrastructure plugins are made available but not started as
            // development plugins.
            if (!devPluginName.Contains('*') && !descriptor.HasMetaDataAttribute<InfrastructurePluginAttribute>())
            {
                DevPluginsToRun.Add(descriptor);
            }
        }

        private PluginDescriptor GetDevelopmentPluginDescriptor(string devPluginName)
        {
            // A star only marks "do not run"; it is stripped before the name is used as a path or
            // pattern.
            string pluginNameWithoutStar = devPluginName.Replace("*", string.Empty);

            // A name that is an existing directory is taken as a plugin folder directly.
            if (Directory.Exists(pluginNameWithoutStar))
            {
                ProductSpecificationManager.AddValidItemDirectory(new DirectoryInfo(pluginNameWithoutStar));
                return PluginsFinder.FindPlugins(pluginNameWithoutStar).FirstOrDefault();
            }

            var devLocations = new List<string>
                               {
                                   @".\Plugins", 
                                   @"..\..\..\..\..\Plugins\" + pluginNameWithoutStar + @"\src", 
                                   @"..\..\..\CorePlugins\"
                               };

            string extraDevPlugins = SystemProperties.Get("DevPluginsFolder");
            if (!string.IsNullOrWhiteSpace(extraDevPlugins))
            {
                devLocations.WithAdd(extraDevPlugins);
            }

            // Each folder's subdirectories ending with the name are searched in list order.
            // Release build output is preferred over the directory itself, and the first folder
            // with any plugin wins.
            IEnumerable<PluginDescriptor> devPlugins = devLocations.Select(a => new DirectoryInfo(a)).Where(a => a.Exists).Select(devPluginsFolder => devPluginsFolder.EnumerateDirectories("*" + pluginNameWithoutStar).Select(
                directoryInfo =>
                {
                    ProductSpecificationManager.AddValidItemDirectory(directoryInfo);
                    List<PluginDescriptor> releaseDescriptors =
                        PluginsFinder.FindPlugins(Path.Combine(directoryInfo.FullName, "bin", "Release")).ToList();

                    if (releaseDescriptors.Any())
                    {
                        return releaseDescriptors;
                    }

                    return PluginsFinder.FindPlugins(directoryInfo.FullName);
                }).FirstOrDefault(folder => folder.Any())).FirstOrDefault(a => a != null);

            // Only the first descriptor found is returned; null when no location has it.
            return devPlugins?.FirstOrDefault();
        }

        #endregion

        #region Topology changes

        private InternalServices.Topology.ResolvedNode GetOrAddDynamicNode(string nodeName)
        {
            IList<InternalServices.Topology.ResolvedNode> resolvedNodes = ResolvedInstance.Nodes;
            // Names compare with a whitespace-aware, culture-invariant comparer, so spacing or
            // case variants find the same node.
            InternalServices.Topology.ResolvedNode resolvedNode = resolvedNodes.FirstOrDefault(node => WhiteSpaceCultureInvariantStringComparer.Instance.Equals(node.Node.Name, nodeName));
            if (resolvedNode != null)
            {
                return resolvedNode;
            }

            // Dynamic nodes get a placeholder type, and no failover or replication until options
            // set them.
            resolvedNode = new InternalServices.Topology.ResolvedNode
                           {
                               Node = new Node(nodeName, "(dynamic node type)", null, null, false, false)
                           };

            resolvedNodes.Add(resolvedNode);

            return resolvedNode;
        }

        private InternalServices.Topology.ResolvedNode AddOrUpdateNode(string nodeName, PluginTopologyOptions options)
        {
            InternalServices.Topology.ResolvedNode resolvedNode = GetOrAddDynamicNode(nodeName);
            if (!string.IsNullOrWhiteSpace(options.Alias))
            {
                resolvedNode.Node.Alias = options.Alias;
            }

            // Bitwise OR keeps a flag set once any caller asked for it.
            resolvedNode.Node.ShouldRunWhenDemoted |= options.ShouldRunWhenDemoted;
            resolvedNode.Node.ShouldReplicateWhenFailover |= options.ShouldReplicateWhenFailover;

            return resolvedNode;
        }

        #endregion

        #region Plugins

        /// <summary>
        /// Adds the plugins on the topology.
        /// </summary>
        /// <param name="topologySet">The topology set.</param>
        /// <param name="registrations">The plugin instance registrations.</param>
        private void AddPluginsOnTopology(
            ISet<PluginDescriptor> topologySet, 
            IEnumerable<PluginInstanceRegistration> registrations)
        {
            foreach (var registration in registrations)
            {
                topologySet.Add(registration.PluginDescriptor);
                PluginsManager.RegisterPlugin(registration.PluginDescriptor, registration.PluginContext);
            }
        }

        /// <summary>
        /// Gets the registrations for the given plugins.
        /// </summary>
        /// <param name="descriptors">The descriptors.</param>
        /// <param name="options">The options.</param>
        /// <returns>The registrations for the given plugins.</returns>
        private IEnumerable<PluginInstanceRegistration> GetRegistrations(
            IEnumerable<PluginDescriptor> descriptors,
            PluginTopologyOptions options)
        {
            foreach (PluginDescriptor descriptor in descriptors)
            {
                var context = new PluginContext(this.ResolvedInstance.Instance, options);
                yield return new PluginInstanceRegistration(descriptor, context);
            }
        }

        /// <summary>
        /// Gets the registrations for the given plugins with dynamic node and service.
        /// </summary>
        /// <param name="descriptors">The descriptors.</param>
        /// <param name="node">The node.</param>
        /// <param name="service">The service.</param>
        /// <returns>The registrations for the given plugins with dynamic node and service.</returns>
        private IEnumerable<PluginInstanceRegistration> GetRegistrations(
            IEnumerable<PluginDescriptor> descriptors,
            Node node,
            InternalServices.Topology.Service service)
        {
            foreach (PluginDescriptor descriptor in descriptors)
            {
                var context = new PluginContext(this.ResolvedInstance.Instance, node, service);
                yield return new PluginInstanceRegistration(descriptor, context);
            }
        }

        #endregion

        #region Adding plugins on topology

        /// <summary>
        /// Gets the topology registration for a plugin name, node name and options.
        /// </summary>
        /// <param name="pluginName">Name of the plugin.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="options">The options.</param>
        /// <returns>The data to register plugins on topology, if exists.</returns>
        private TopologyRegistration GetTopologyRegistration(string pluginName, string nodeName, PluginTopologyOptions options)
        {
            // Matches are case-insensitive on either the assembly file name or the short name, so
            // one request can select several descriptors.
            var matcher = new PluginNameMatcher(pluginName);

            PluginDescriptor[] descriptors = InstalledPlugins.Where(matcher.Matches).ToArray();
            if (!descriptors.Any())
            {
                Log.WriteDebug("Ignoring request to load plugin '{0}' because it was not found among installed plugins.".Fmt(pluginName));
                return default(TopologyRegistration);
            }

            // With no node name, the plugin goes into the instance-wide set instead of a node
            // service.
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                ISet<PluginDescriptor> instanceTopologySet = this.ResolvedInstance.Plugins;
                // Without single-instance, the same plugin may be registered again.
                if (!options.LoadSingleInstance || !instanceTopologySet.Any(matcher.Matches))
                {
                    return new TopologyRegistration(instanceTopologySet, GetRegistrations(descriptors, options));
                }
                
                // When the plugin already runs, its existing instances take the new options
                // instead of a second copy being added.
                foreach (PluginInstance pluginInstance in this.PluginsManager.PluginInstances.Where(matcher.Matches))
                {
                    pluginInstance.Context.Update(options);
                }

                Log.WriteDebug($"Ignoring request to load plugin '{matcher.PluginName}' because it is already in the topology.");

                return default(TopologyRegistration);
            }

            // Node and service are created on demand. Alias is only overwritten when non-blank,
            // and the failover flags can only be turned on here, never off.
            InternalServices.Topology.ResolvedNode resolvedNode = AddOrUpdateNode(nodeName, options);
            InternalServices.Topology.ResolvedService service = GetOrAddDynamicService(resolvedNode, options.ServiceLogicalName);
            ISet<PluginDescriptor> topologySet = service.Plugins;

            // The single-instance check here is per service of the node, not instance-wide.
            if (!options.LoadSingleInstance || !topologySet.Any(matcher.Matches))
            {
                return new TopologyRegistration(topologySet, GetRegistrations(descriptors, resolvedNode.Node, service.Service));
            }

            Log.WriteDebug($"Ignoring request to load plugin '{matcher.PluginName}' because it is already in the topology in node '{nodeName}'.");

            return default(TopologyRegistration);
        }

        private struct TopologyRegistration
        {
            public TopologyRegistration(ISet<PluginDescriptor> topologySet, IEnumerable<PluginInstanceRegistration> registrations)
                : this()
            {
                TopologySet = topologySet;
                Registrations = registrations;
                HasToRegister = true;
            }

            public bool HasToRegister { get; }

            public ISet<PluginDescriptor> TopologySet { get; }

            public IEnumerable<PluginInstanceRegistration> Registrations { get; }
        }

        private struct PluginInstanceRegistration
        {
            public PluginInstanceRegistration(PluginDescriptor pluginDescriptor, PluginContext pluginContext)
                : this()
            {
                PluginContext = pluginContext;
                PluginDescriptor = pluginDescriptor;
            }

            public PluginContext PluginContext { get; }

            public PluginDescriptor PluginDescriptor { get; }
        }

        private struct PluginNameMatcher
        {
            const StringComparison Comparison = StringComparison.InvariantCultureIgnoreCase;

            public PluginNameMatcher(string pluginName)
                : this()
            {
                PluginName = pluginName;
            }

            public string PluginName { get; }

            public bool Matches(PluginDescriptor pluginDescriptor)
            {
                return
                    string.Equals(pluginDescriptor.AssemblyFile, PluginName, Comparison) ||
                    string.Equals(pluginDescriptor.ShortName, PluginName, Comparison);
            }

            public bool Matches(PluginInstance pluginInstance)
            {
                return this.Matches(pluginInstance.Descriptor);
            }
        }

        #endregion

        #region Routes

        /// <summary>
        /// Registers a route.
        /// </summary>
        /// <param name="routeInfo">The route information.</param>
        private void RegisterRoute(RouteInfo routeInfo)
        {
            // Only routes starting from this instance are kept; each destination is added once and
            // triggers a subscription refresh.
            if (this.ResolvedInstance.Instance.Name != routeInfo.From)
            {
                Log.WriteDebug($"Ignoring route from {routeInfo.From} to {routeInfo.To} because origin instance is not the current instance.");
                return;
            }

            if (string.IsNullOrWhiteSpace(routeInfo.To))
            {
                Log.Write(LogEntryIds.UnresolvedRouteReceived, "<not specified>");
                return;
            }

            if (this.ResolvedInstance.Routes.Contains(routeInfo.To))
            {
                return;
            }

            this.ResolvedInstance.Routes.Add(routeInfo.To);
            this.MicrokernelService.RefreshSubscriptions(routeInfo.To);
        }

        #endregion

        #region Events

        private void FireStarted()
        {
            this.Started?.Invoke();
        }

        private void FireStartProgressMade()
        {
            this.StartProgressMade?.Invoke();
        }

        private void FireStopping()
        {
            this.Stopping?.Invoke();
        }

        #endregion

        #region Startup sequence

        private IPluginLifecycle BuildStartupPluginLifecycle()
        {
            // Status texts are attached as lifecycle hooks, so they appear when each phase
            // actually begins.
            Action addBeforeCreationStatusText = () => SplashScreen.AddStatusText("Creating plugins...");
            Action addBeforeResolvingStatusText = () => SplashScreen.AddStatusText("Resolving plugins dependencies...");

            return this.StartupPluginLifecycleBuilderFactory.CreateNew()
                       .BeforeCreatingPlugins(addBeforeCreationStatusText)
                       .AfterLoadingInfrastructure(this.FireStartProgressMade)
                       .AfterStartingInfrastructure(FireStartProgressMade)
                       .BeforeHandlingRemaining(addBeforeResolvingStatusText)
                       .AfterHandlingRemaining(FireStartProgressMade)
                       .AfterHandlingRemaining(this.FailoverManager.VerifyStartup)
                       .AfterHandlingRemaining(this.FireStartProgressMade)
                       .Build();
        }

        #endregion

        #region Unhandled exception

        [SecurityCritical]
        [ExcludeFromCodeCoverage]
        [HandleProcessCorruptedStateExceptions]
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            object exceptionObject = unhandledExceptionEventArgs.ExceptionObject;
            // Non-CLS exceptions can reach this handler as plain objects, so they are wrapped to
            // give the logger an Exception to record.
            var e = exceptionObject as Exception ?? new NotSupportedException($"Unhandled exception does not derive from System.Exception.\n{exceptionObject}");
            // The sender is flattened onto one line so the log entry stays on a single row; a null
            // sender is logged as "unknown".
            string typeOrSource = sender?.ToString().Replace(Environment.NewLine, " ").TrimEnd() ?? "unknown";

            Log.Write(LogEntryIds.CatchAllExceptionHandler, typeOrSource, e);

            // A non-terminating notification is only logged; the process is left running.
            if (!unhandledExceptionEventArgs.IsTerminating)
            {
                return;
            }
            
            // When the runtime is about to terminate, the process exits explicitly with code 3
            // after logging, so the exit code is always 3 on this path.
            Log.Write(LogEntryIds.ApplicationTerminatedByCatchAll, 3);
            Environment.Exit(3);
        }

        #endregion
    }
}
