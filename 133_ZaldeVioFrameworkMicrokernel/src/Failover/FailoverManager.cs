/*
 * Coordinates failover between this microkernel instance and its related main or failover
 * instances, deciding which side runs the full plugin set. Initialize, reached lazily through
 * EnsureExecuted, reads the configured main-instance name and subscribes to remote-instance
 * announcements and plugin preparation; OnMicrokernelStopping removes those subscriptions.
 * VerifyStartup sets the startup state from the persisted status, and later calls to
 * PromoteLocalInstanceAsync, DemoteLocalInstance and DemoteIfNeeded change it by starting or
 * unloading plugins, saving the status and re-announcing. Every transition publishes a message on
 * the hub and raises the matching event, and _promotedInstance tracks which instance is currently
 * promoted under its own lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using Microsoft.Practices.ObjectBuilder2;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.Failover;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Extensions;
using ZaldeVio.Framework.Microkernel.Network;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Framework.Microkernel.Splash;
using ZaldeVio.Framework.Microkernel.Utility;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Framework.Telemetry;

namespace ZaldeVio.Framework.Microkernel.Failover
{
    /// <summary>
    /// MEF exports this class under four contracts, so promotion, replication requests, resolution
    /// and microkernel lifecycle hooks all go through the same members.
    /// </summary>
    [Export(typeof(IFailoverManager))]
    [Export(typeof(IFailoverService))]
    [Export(typeof(IResolverProvider))]
    [Export(typeof(IMicrokernelExtension))]
    [MicrokernelExtensionPriority(97)]
    public class FailoverManager : MarshalByRefObject, IFailoverManager, IFailoverService, IResolverProvider, IMicrokernelExtension
    {
        /// <summary>
        /// Fixed document id under which the local failover status is both loaded and stored, so a
        /// single status record exists per database.
        /// </summary>
        private const         string                    LocalInstanceFailoverStatusIdPrefix = "FailoverStatus";
        private const         string                    PromotingFailedLogMessage           = "Promoting failed. Error Message: {0}. Stack Trace: {1}";
        private const         string                    DemotingFailedLogMessage            = "Demotion of instance {0} failed. Error Message: {1}. Stack Trace: {2}";
        /// <summary>
        /// Guards _isPromoting so that only one promotion runs at a time and VerifyStartup can
        /// check it consistently.
        /// </summary>
        private readonly      object                    _isPromotingMutex                   = new object();
        /// <summary>
        /// Serializes reads and writes of _promotedInstance in CompareExchange.
        /// </summary>
        private readonly      object                    _promotedInstanceMutex              = new object();
        private readonly      LazyLoader                _initLazyLoader;
        private readonly      Lazy<PromotedInstance>    _lazyLocalPromotedInstance;
        /// <summary>
        /// Failover instances that declared this instance as their main one, keyed by instance
        /// name.
        /// </summary>
        private readonly      ConcurrentDictionary<string, FailoverInstance> _myFailovers = new ConcurrentDictionary<string, FailoverInstance>();
        private               bool                      _isPromoting;
        /// <summary>
        /// Set once VerifyStartup has decided the startup state; DemoteIfNeeded ignores
        /// announcements until then.
        /// </summary>
        private               bool                      _startupVerified;
        [Import]
        internal              IRemoteInstanceOnlineChecker RemoteInstanceOnlineChecker { get; set; } = AlwaysOnlineChecker.Instance;
        private               string                    _failoverForInstance;
        private               PromotedInstance          _promotedInstance;
        private               LocalInstanceFailoverStatus _status;

        public FailoverManager()
        {
            // Initialize is deferred so imported services are in place before it runs; members
            // that read _failoverForInstance or _status call EnsureExecuted first.
            _initLazyLoader = new LazyLoader(Initialize);
            // The local PromotedInstance is built once and reused, so repeated local promotions
            // pass the same reference to CompareExchange, which then reports no change.
            _lazyLocalPromotedInstance = new Lazy<PromotedInstance>(GetLocalPromotedInstance);
        }

        [Import]
        internal ILogger                        Log                     { get; set; }

        [Import]
        internal IPersistence                   Persistence             { get; set; }

        [Import]
        internal IMicrokernelService            MicrokernelService      { get; set; }

        [Import]
        internal IMicrokernelInstance           Microkernel             { get; set; }

        [Import]
        internal ISystemProperties              SystemProperties        { get; set; }

        [Import]
        internal IPluginsManager                PluginsManager          { get; set; }

        [Import]
        internal IFailoverPersistenceFactory    FailoverPersistenceFactory { get; set; }

        [Import]
        internal ISplashScreen                  SplashScreen            { get; set; }

        [Import]
        internal INetworkSettings               NetworkSettings         { get; set; }

        [Import]
        internal IMessageHubService             MessageHubService       { get; set; }

        [Import]
        internal ITelemetry                     Telemetry               { get; set; }

        private Uri     LocalBaseAddress        => NetworkSettings.LocalBaseAddress;
        private string  LocalInstanceName       => Microkernel.ResolvedInstance.Instance.Name;
        private PromotedInstance LocalPromotedInstance => _lazyLocalPromotedInstance.Value;

        public override object InitializeLifetimeService()
        {
            // Null means infinite lifetime
            return null;
        }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            // Callers asking for IFailoverService get a new FailoverServiceProxy wrapping this
            // manager on each call; any other T gets this manager cast with as, which yields null
            // if the class does not implement T.
            return typeof(T) == typeof(IFailoverService)
                ? new FailoverServiceProxy(this) as T
                : this as T;
        }

        public event EventHandler<InstancePromotingEventArgs>           Promoting;
        public event EventHandler<InstancePromotedEventArgs>            Promoted;
        public event EventHandler<InstanceDemotingEventArgs>            Demoting;
        public event EventHandler<InstanceDemotedEventArgs>             Demoted;
        public event EventHandler<PromotedInstanceChangedEventArgs>     PromotedInstanceChanged;

        public string FailoverForInstance
        {
            get
            {
                _initLazyLoader.EnsureExecuted();
                return _failoverForInstance;
            }
        }

        public bool IsPromoted
        {
            get
            {
                _initLazyLoader.EnsureExecuted();
                return _status.IsPromoted;
            }
        }

        /// <summary>
        /// Unlike the other state properties this does not force initialization; it stays null
        /// until some promotion or remote announcement sets it.
        /// </summary>
        public PromotedInstance CurrentPromotedInstance => _promotedInstance;

        public bool IsLocalInstanceFailover
        {
            get
            {
                _initLazyLoader.EnsureExecuted();
                // A non-blank main-instance name is what marks this instance as a failover; null,
                // empty or whitespace means it is a main instance.
                return !string.IsNullOrWhiteSpace(_failoverForInstance);
            }
        }

        public LocalInstanceFailoverStatus Status
        {
            get
            {
                _initLazyLoader.EnsureExecuted();
                return _status;
            }
        }

        /// <remarks>
        /// In manual mode plugins are managed manually while instance is demoting/promoting,
        /// plugins are not detached/attached automaticaly while instance is demoted/promoted.
        /// </remarks>
        public bool IsManualManagementEnabled { get; private set; }

        /// <summary>
        /// Returns the values of the concurrent dictionary, which may be read while announcements
        /// are adding entries.
        /// </summary>
        public IEnumerable<FailoverInstance> GetInstances()
        {
            return _myFailovers.Values;
        }

        public void RegisterFailoverInstance(RemoteInstance instance)
        {
            _initLazyLoader.EnsureExecuted();

            // Only the name is kept; GetOrAdd leaves the first entry for a name in place, but
            // replication is requested again on every call, including duplicates.
            var failoverInstance = new FailoverInstance { Name = instance.InstanceName };

            _myFailovers.GetOrAdd(failoverInstance.Name, failoverInstance);

            MicrokernelService.RequestFailoverReplication(instance.InstanceName, null);
        }

        public void RegisterMainInstanceName(string instanceName)
        {
            // Writing the system property first keeps it in step with the field, since Initialize
            // reads the same property.
            SystemProperties.Set(DefaultSystemProperties.FailoverForInstance, instanceName);
            _failoverForInstance = instanceName;

            MicrokernelService.RequestFailoverReplication(instanceName, null);
            // Announcing makes the new failover role visible to other instances.
            MicrokernelService.AnnounceAsync();
        }

        public async Task<PromoteResponse> PromoteLocalInstanceAsync()
        {
            // Outside manual mode a second promotion is answered as success without work; in
            // manual mode it always proceeds so plugins can be restarted explicitly.
            if (!IsManualManagementEnabled && Status.IsPromoted)
            {
                Log.WriteDebug($"Tried to promote an instance already promoted at: {DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)}");
                return PromoteResponse.CreateSuccessResponse("Instance already promoted.");
            }

            lock (_isPromotingMutex)
            {
                // Concurrent promotions are rejected rather than queued; the flag is set inside
                // the lock and cleared in finally, so a throwing promotion does not block later
                // ones.
                if (_isPromoting)
                {
                    Log.WriteDebug($"Tried to promote an instance already being promoted at: {DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)}");
                    return PromoteResponse.CreateFailureResponse("Instance already being promoted.");
                }

                _isPromoting = true;
            }

            PromoteResponse response;

            try
            {
                _initLazyLoader.EnsureExecuted();
                response = await InternalPromoteLocalInstanceAsync();
            }
            catch (AggregateException ex)
            {
                // A fault from several synchronization tasks can arrive as an AggregateException,
                // so each inner message is logged and all messages are joined with newlines into
                // the failure response.
                Log.Write(LogTypes.PromotingFailed);

                ex.InnerExceptions.ForEach(x => Log.WriteDebug(PromotingFailedLogMessage.Fmt(x.Message, x.StackTrace)));

                response = PromoteResponse.CreateFailureResponse(String.Join("\n", ex.InnerExceptions.Select(a => a.Message)));
            }
            catch (Exception ex)
            {
                Log.Write(LogTypes.PromotingFailed);

                Log.WriteDebug(PromotingFailedLogMessage.Fmt(ex.Message, ex.StackTrace));

                response = PromoteResponse.CreateFailureResponse(ex.Message);
            }
            finally
            {
                lock (_isPromotingMutex)
                {
                    _isPromoting = false;
                }
            }

            // Failed promotions return before the promoted-instance record, the Promoted events
            // and telemetry are touched.
            if (!response.Success)
            {
                return response;
            }

            // Records the local instance as promoted; if it already was, CompareExchange returns
            // false and no PromotedInstanceChanged event is raised.
            UpdatePromotedInstance(LocalInstanceName, LocalPromotedInstance);

            OnPromoted(new InstancePromotedMessage(LocalInstanceName, response));

            Telemetry.ReportMetric("Promoted", 1.0, "occurrences");

            return response;
        }

        private async Task<PromoteResponse> InternalPromoteLocalInstanceAsync()
        {
            OnPromoting(new InstancePromotingMessage(LocalInstanceName));

            Log.Write(LogTypes.PromotingInstance);
            // OrderByDescending on a bool puts remote instances that are promoted first, so their
            // synchronization and demotion start first; ToList starts every task before WhenAll
            // awaits them together, and any failure propagates to the caller's catch blocks.
            await TaskEx.WhenAll(
                FindRelatedInstances()
                    .OrderByDescending(a => a.IsFailoverPromoted)
                    .Select(SynchronizeInstances)
                    .ToList()
            );
            Log.WriteDebug("Waiting plugins on state transitioning...");
            // Plugins still mid-transition are awaited before StartAll so the start is not applied
            // to a plugin in flight.
            PluginsManager.WaitForPendingTransitions();

            Log.WriteDebug("Starting Plugins...");
            PluginsManager.StartAll();
            Log.WriteDebug("Plugins started!");
            // Called without await, so saving the status and its retries continue while the
            // announcement and success response go ahead; the in-memory status is updated
            // synchronously first.
            SavePromotedStatusAsync(manuallyPromoted: true);
            MicrokernelService.AnnounceAsync();

            Log.Write(LogTypes.InstancePromoted);
            return PromoteResponse.CreateSuccessResponse("Instance promoted successfully.");
        }

        public DemoteResponse DemoteLocalInstance()
        {
            // Outside manual mode demoting an already demoted instance succeeds without work,
            // mirroring the promotion check.
            if (!IsManualManagementEnabled && !Status.IsPromoted)
            {
                Log.WriteDebug($"Tried to demote an instance already demoted at: {DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)}");
                return DemoteResponse.CreateSuccessResponse("Instance already demoted.");
            }

            _initLazyLoader.EnsureExecuted();

            try
            {
                Log.Write(LogTypes.DemotingInstance);

                OnDemoting(new InstanceDemotingMessage(LocalInstanceName));

                Log.WriteDebug("Stopping plugins...");
                // Only plugins whose failover behaviour says they should not run when demoted are
                // unloaded; infrastructure plugins and plugins without a failover behaviour keep
                // running.
                UnloadDemotedPlugins();
                Log.WriteDebug("Plugins stopped!");

                SaveDemotedStatusAsync();
                MicrokernelService.AnnounceAsync();

                var response = DemoteResponse.CreateSuccessResponse("InstanceDemotedSuccessfully");

                Log.Write(LogTypes.InstanceDemoted);

                // Passing null clears the promoted-instance record only if it still names this
                // instance; a remote promoted instance already recorded is left in place.
                UpdatePromotedInstance(LocalInstanceName, null);

                OnDemoted(new InstanceDemotedMessage(LocalInstanceName));

                Telemetry.ReportMetric("Demoted", 1.0, "occurrences");

                return response;
            }
            catch (Exception ex)
            {
                Log.Write(LogTypes.DemotingFailed);

                Log.WriteDebug(DemotingFailedLogMessage.Fmt(LocalInstanceName, ex.Message, ex.StackTrace));

                return DemoteResponse.CreateFailureResponse(ex.Message);
            }
        }

        public void VerifyStartup()
        {
            // Only the first completed call decides startup state; later calls return at once.
            if (_startupVerified)
            {
                return;
            }

            _initLazyLoader.EnsureExecuted();

            // In manual mode nothing is loaded from persistence: non-runnable plugins are unloaded
            // only when neither a promotion is running nor the status is promoted, and plugins
            // runnable when demoted are started.
            if (IsManualManagementEnabled)
            {
                lock (_isPromotingMutex)
                {
                    if (!_isPromoting && !Status.IsPromoted)
                    {
                        UnloadDemotedPlugins();
                    }
                }

                PromotePluginsRunnableWhenDemoted();

                return;
            }

            LocalInstanceFailoverStatus status;
            using (var session = Persistence.OpenSession())
            {
                // A missing status document yields a fresh status, which
                // ShouldPromoteMainInstanceOnStartup treats as never promoted.
                status = session.Load<LocalInstanceFailoverStatus>(LocalInstanceFailoverStatusIdPrefix)
                            ?? new LocalInstanceFailoverStatus();
            }

            bool shouldPromote;
            if (IsLocalInstanceFailover)
            {
                var message = "Running instance as Failover for {0}".Fmt(FailoverForInstance);
                Log.WriteDebug(message);
                SplashScreen.AddStatusText(message);

                // if we are a failover instance we promote if some conditions met

                shouldPromote = ShouldPromoteFailoverInstanceOnStartup(status);
            }
            else
            {
                shouldPromote = ShouldPromoteMainInstanceOnStartup(status);
            }

            // State is committed before plugins are started or events raised, so announcements
            // handled from here on see the verified status.
            _status = status;
            _startupVerified = true;

            if (shouldPromote)
            {
                SplashScreen.AddStatusText("Starting all plugins...");

                Log.WriteDebug("Starting all plugins...");

                OnPromoting(new InstancePromotingMessage(LocalInstanceName));

                PluginsManager.StartAll();

                // The promoted status is saved only for an instance never promoted before; one
                // restored as promoted keeps its stored LastPromotedAt, which DemoteIfNeeded
                // compares against remote promotion times.
                if (!status.LastPromotedAt.HasValue)
                {
                    SavePromotedStatusAsync();
                }

                UpdatePromotedInstance(LocalInstanceName, LocalPromotedInstance);

                OnPromoted(new InstancePromotedMessage(LocalInstanceName,
                             PromoteResponse.CreateSuccessResponse("Instance promoted successfully.")));
            }
            else
            {
                SplashScreen.AddStatusText("Instance is demoted.");

                const string startingPluginsMessage = "Starting only plugins runnable when demoted...";
                SplashScreen.AddStatusText(startingPluginsMessage);
                Log.WriteDebug(startingPluginsMessage);

                OnDemoting(new InstanceDemotingMessage(LocalInstanceName));

                // Plugins runnable when demoted are started before the others are unloaded, so the
                // allowed set is up even if unloading fails.
                PromotePluginsRunnableWhenDemoted();

                UnloadDemotedPlugins();

                SaveDemotedStatusAsync();

                OnDemoted(new InstanceDemotedMessage(LocalInstanceName));
            }

            MicrokernelService.AnnounceAsync();
        }

        public PromoteResponse Promote()
        {
            // Blocks the calling thread on the asynchronous promotion and returns its response.
            return PromoteLocalInstanceAsync().Result;
        }

        public DemoteResponse Demote()
        {
            return DemoteLocalInstance();
        }

        public void RegisterMainInstance(string instanceName)
        {
            RegisterMainInstanceName(instanceName);
        }

        public void EnableManualManagement()
        {
            _initLazyLoader.EnsureExecuted();
            IsManualManagementEnabled = true;
        }

        public void OnMicrokernelStarting()
        {
            _initLazyLoader.EnsureExecuted();

            // Manual management can be switched on from configuration before startup; once enabled
            // nothing here turns it off.
            if (SystemProperties.Get(DefaultSystemProperties.EnableManualFailover, false))
            {
                EnableManualManagement();
            }
        }

        public void OnMicrokernelStopping()
        {
            // Detaches exactly the two handlers Initialize attached.
            MicrokernelService.RemoteInstanceModified -= OnRemoteInstanceModified;
            PluginsManager.PluginPrepared -= RequestDatabaseReplication;
        }

        protected void OnPromoting(InstancePromotingMessage message)
        {
            // Each On method first publishes the message on the hub, then raises the local event
            // with the same object, which serves as the event arguments.
            MessageHubService.PublishAsync(message);

            RaisePromoting(message);
        }

        protected void OnPromoted(InstancePromotedMessage message)
        {
            MessageHubService.PublishAsync(message);

            RaisePromoted(message);
        }

        protected void OnDemoting(InstanceDemotingMessage message)
        {
            MessageHubService.PublishAsync(message);

            RaiseDemoting(message);
        }

        protected void OnDemoted(InstanceDemotedMessage message)
        {
            MessageHubService.PublishAsync(message);

            RaiseDemoted(message);
        }

        protected void OnPromotedInstanceChanged(PromotedInstanceChangedEventArgs args)
        {
            var currentHandler = PromotedInstanceChanged;

            // Each handler yielded by InvokeAll is unsubscribed from the event, using the same
            // pattern as the other Raise methods.
            foreach (var handler in currentHandler.InvokeAll(this, args))
            {
                PromotedInstanceChanged -= handler;
            }
        }

        private void Initialize()
        {
            // A missing property gives null, which makes this a main instance; status starts as a
            // fresh, not promoted record until VerifyStartup loads the stored one.
            _failoverForInstance = SystemProperties.Get(DefaultSystemProperties.FailoverForInstance, (string) null);
            _status = new LocalInstanceFailoverStatus();

            MicrokernelService.RemoteInstanceModified += OnRemoteInstanceModified;
            PluginsManager.PluginPrepared += RequestDatabaseReplication;
        }

        /// <summary>
        /// Handles every remote announcement in a fixed order: register the sender if it is our
        /// failover, request replication from our main instance when it speaks, update the
        /// promoted-instance record, then decide whether to step down.
        /// </summary>
        private void OnRemoteInstanceModified(RemoteInstance remoteInstance)
        {
            if (remoteInstance.FailoverForInstance == LocalInstanceName)
            {
                RegisterFailoverInstance(remoteInstance);
            }

            if (remoteInstance.InstanceName == _failoverForInstance)
            {
                MicrokernelService.RequestFailoverReplication(_failoverForInstance, null);
            }

            UpdatePromotedInstanceIfNeeded(remoteInstance);

            DemoteIfNeeded(remoteInstance);
        }

        private void DemoteIfNeeded(RemoteInstance remoteInstance)
        {
            // Automatic demotion is skipped in manual mode and before startup is verified.
            if (IsManualManagementEnabled)
            {
                return;
            }

            if (!_startupVerified)
            {
                return;
            }

            // Demotion is considered only when both sides are promoted and the remote instance is
            // related (see HasRelationship).
            if (!HasRelationship(remoteInstance) ||
                !Status.IsPromoted ||
                !remoteInstance.IsFailoverPromoted
            )
            {
                return;
            }

            // A manually promoted remote wins over an automatically promoted local instance
            // regardless of timestamps.
            if (remoteInstance.IsManuallyPromoted && !Status.IsManuallyPromoted)
            {
                Log.Write(LogTypes.DemotingForManuallyPromotedInstance);

                DemoteLocalInstance();
                return;
            }

            // Otherwise the most recent promotion wins. For example, local promoted at 10:00 and
            // remote at 10:05 demotes the local instance; if LastPromotedAt is null the lifted
            // comparison is false and nothing happens.
            if (remoteInstance.FailoverPromotedAt > Status.LastPromotedAt)
            {
                Log.Write(LogTypes.DemotingForMoreRecentlyPromotedInstance);

                DemoteLocalInstance();
            }
        }

        private void RequestDatabaseReplication(PluginInstance pluginInstance)
        {
            // Each prepared plugin triggers a replication request toward every registered failover
            // and, when this instance is a failover, toward its main instance.
            _myFailovers.Each(a => MicrokernelService.RequestFailoverReplication(a.Value.Name, pluginInstance));

            if (IsLocalInstanceFailover)
            {
                MicrokernelService.RequestFailoverReplication(_failoverForInstance, pluginInstance);
            }
        }

        private async Task SynchronizeInstances(RemoteInstance instance)
        {
            // One persistence object per remote instance, disposed in finally whether
            // synchronization succeeds or throws.
            var persistence = FailoverPersistenceFactory.CreateNew(instance);

            try
            {
                // Databases are synchronized before the remote instance is demoted, then again
                // afterwards, so data written up to the demotion is captured.
                await persistence.SynchronizeDatabasesAsync();

                if (instance.IsFailoverPromoted)
                {
                    Log.Write(LogTypes.DemotingRemoteInstance, instance.InstanceName);

                    var result = MicrokernelService.DemoteRemoteInstance(instance);
                    // A null result is treated as success; a failed result throws so the whole
                    // promotion fails with the remote message.
                    if (result != null && !result.Success)
                    {
                        throw new Exception(result.Message);
                    }

                    Log.Write(LogTypes.RemoteInstanceDemoted, instance.InstanceName);

                    await persistence.SynchronizeDatabasesAsync();
                }
            }
            finally
            {
                if (persistence != null)
                {
                    persistence.Dispose();
                }
            }
        }

        private RemoteInstance FindRemotePromotedInstance()
        {
            // Simple conditition if I'm a failover looking for the main instance
            if (IsLocalInstanceFailover)
            {
                // SingleOrDefault throws if more than one known instance matching the name passes
                // the checks.
                var promotedInstance = MicrokernelService.GetKnownInstances()
                                                .SingleOrDefault(a => a.InstanceName == FailoverForInstance &&
                                                                      EnsureInstanceIsPromoted(a));

                return promotedInstance;
            }

            // Complex condition if I'm the main instance looking for a failover
            var failoverInstanceNames = _myFailovers.Values.Select(a => a.Name).ToList();

            // For a main instance the first known instance that is a registered failover, online
            // and promoted is returned; null if none.
            var instance =  MicrokernelService.GetKnownInstances().FirstOrDefault(
                                        a => failoverInstanceNames.Contains(a.InstanceName) &&
                                             EnsureInstanceIsPromoted(a)
                                    );

            return instance;
        }

        private IEnumerable<RemoteInstance> FindRelatedInstances()
        {
            // Simple conditition if I'm a failover looking for the main instance
            if (IsLocalInstanceFailover)
            {
                // Only online instances are returned; the online check runs lazily each time the
                // sequence is enumerated.
                return MicrokernelService.GetKnownInstances()
                                         .Where(a => a.InstanceName == FailoverForInstance &&
                                                     EnsureInstanceIsAlive(a));
            }

            var failoverInstanceNames = _myFailovers.Values.Select(a => a.Name).ToList();

            return MicrokernelService.GetKnownInstances().Where(
                                        a => failoverInstanceNames.Contains(a.InstanceName) &&
                                             EnsureInstanceIsAlive(a)
                                    );
        }

        private bool EnsureInstanceIsPromoted(RemoteInstance remoteInstance)
        {
            // The online check runs first; promotion flags from an instance that is not online are
            // ignored.
            return EnsureInstanceIsAlive(remoteInstance) &&
                   remoteInstance.IsFailoverPromoted;
        }

        private bool EnsureInstanceIsAlive(RemoteInstance remoteInstance)
        {
            // Defaults to an always-online checker until MEF supplies a real one through the
            // import.
            return RemoteInstanceOnlineChecker.IsOnline(remoteInstance);
        }

        private async Task WaitMainInstanceAnnouncementAsync(TimeSpan maxTimeToWait)
        {
            var milliSecondsToWait = maxTimeToWait.TotalMilliseconds;

            // Polls every 100 ms; iterations is a double, so a 5 s interval gives 50 polls and 250
            // ms gives 2.5, i.e. three polls at 0, 1 and 2. It returns early once the main
            // instance is announced as promoted and simply ends after the time runs out.
            var iterations = milliSecondsToWait / 100;

            SplashScreen.AddStatusText("Waiting for main instance announcement...");

            for (var i = 0; i < iterations; i++)
            {
                var remoteInstance = MicrokernelService.GetKnownInstances()
                                                       .FirstOrDefault(a => a.InstanceName == FailoverForInstance);

                if (remoteInstance != null && remoteInstance.IsFailoverPromoted)
                {
                    return;
                }

                await TaskEx.Delay(100);
            }
        }

        private async Task SavePromotedStatusAsync(bool manuallyPromoted = false)
        {
            // The in-memory status changes before the save, so Status reflects the transition even
            // if every retry fails.
            _status.ConfigureStatusAsPromoted(manuallyPromoted);

            try
            {
                // Up to five attempts with 3 s between them; a final failure is only logged,
                // leaving the stored status behind the in-memory one.
                await Utils.ExecuteWithRetryAsync(SavePromotedStatusOnDatabaseAsync, 5, TimeSpan.FromSeconds(3));
            }
            catch (Exception ex)
            {
                Log.WriteDebug("Error saving promoted status on database.", ex);
            }
        }

        private async Task SaveDemotedStatusAsync()
        {
            _status.ConfigureStatusAsDemoted();

            try
            {
                await Utils.ExecuteWithRetryAsync(SaveDemotedStatusOnDatabaseAsync, 5, TimeSpan.FromSeconds(3));
            }
            catch (Exception ex)
            {
                Log.WriteDebug("Error saving demoted status on database.", ex);
            }
        }

        private async Task SavePromotedStatusOnDatabaseAsync()
        {
            using (var session = Persistence.OpenAsyncSession())
            {
                // Stores under the fixed id so it overwrites the same record VerifyStartup loads.
                await session.StoreAsync(_status, LocalInstanceFailoverStatusIdPrefix);
                await session.SaveChangesAsync();
            }
        }

        private async Task SaveDemotedStatusOnDatabaseAsync()
        {
            using (var session = Persistence.OpenAsyncSession())
            {
                await session.StoreAsync(_status, LocalInstanceFailoverStatusIdPrefix);
                await session.SaveChangesAsync();
            }
        }

        private bool ShouldPromoteFailoverInstanceOnStartup(LocalInstanceFailoverStatus status)
        {
            // if we are a failover that were promoted
            if (!status.IsPromoted)
            {
                return false;
            }

            // Blocks startup up to one multicast announce interval so the main instance has a
            // chance to announce itself before we check for it.
            WaitMainInstanceAnnouncementAsync(NetworkSettings.MulticastAnnounceInterval).Wait();

            // check if there is already a promoted main instance, if any, don't promote
            var promotedInstance = FindRemotePromotedInstance();

            // Promotes only when no related instance is found online and promoted.
            return promotedInstance == null;
        }

        private bool ShouldPromoteMainInstanceOnStartup(LocalInstanceFailoverStatus status)
        {
            // Any related promoted instance online prevents the main instance from promoting.
            var promotedInstance = FindRemotePromotedInstance();

            // If there are a promoted instance, don't promote
            if (promotedInstance != null)
            {
                return false;
            }

            // Main instance was never promoted and no promoted instance was found, promote
            if (!status.IsPromoted && !status.LastPromotedAt.HasValue)
            {
                return true;
            }

            return status.IsPromoted;
        }

        private void UnloadDemotedPlugins()
        {
            // A plugin is unloaded only if it is not an infrastructure plugin, has a failover
            // behaviour and that behaviour says not to run when demoted.
            PluginsManager.UnloadSome(plugin => !plugin.Descriptor.HasMetaDataAttribute<InfrastructurePluginAttribute>() &&
                                                 plugin.Context.FailoverBehavior != null &&
                                                 !plugin.Context.FailoverBehavior.ShouldRunWhenDemoted);
        }

        private void PromotePluginsRunnableWhenDemoted()
        {
            PluginsManager.StartSome(plugin => plugin.Context.FailoverBehavior != null &&
                                                plugin.Context.FailoverBehavior.ShouldRunWhenDemoted);
        }

        public bool HasRelationship(RemoteInstance instance)
        {
            // Three relations count: the instance is our main instance, it is a failover of us, or
            // both are failovers of the same main instance, e.g. failovers B and C of main A are
            // related; blank names never match in the third case.
            if (IsLocalInstanceFailover && instance.InstanceName == FailoverForInstance)
            {
                return true;
            }

            if (instance.FailoverForInstance == LocalInstanceName)
            {
                return true;
            }

            return !string.IsNullOrWhiteSpace(instance.FailoverForInstance) &&
                   !string.IsNullOrWhiteSpace(FailoverForInstance) &&
                   instance.FailoverForInstance == FailoverForInstance;
        }

        public bool HasRelationship(string instanceName)
        {
            // First throws InvalidOperationException if no known instance has this name.
            var instance = MicrokernelService.GetKnownInstances().First(a => a.InstanceName == instanceName);

            return HasRelationship(instance);
        }

        /// <summary>
        /// Brings plugins in line with the current status without saving it, announcing or raising
        /// events.
        /// </summary>
        public void PromoteOrDemotePlugins()
        {
            if (Status.IsPromoted)
            {
                PluginsManager.StartAll();
                return;
            }

            PromotePluginsRunnableWhenDemoted();
            UnloadDemotedPlugins();
        }

        private void RaisePromoting(InstancePromotingEventArgs args)
        {
            var currentHandler = Promoting;

            foreach (var handler in currentHandler.InvokeAll(this, args))
            {
                Promoting -= handler;
            }
        }

        private void RaisePromoted(InstancePromotedEventArgs args)
        {
            var currentHandler = Promoted;

            foreach (var handler in currentHandler.InvokeAll(this, args))
            {
                Promoted -= handler;
            }
        }

        private void RaiseDemoting(InstanceDemotingEventArgs args)
        {
            var currentHandler = Demoting;

            foreach (var handler in currentHandler.InvokeAll(this, args))
            {
                Demoting -= handler;
            }
        }

        private void RaiseDemoted(InstanceDemotedEventArgs args)
        {
            var currentHandler = Demoted;

            foreach (var handler in currentHandler.InvokeAll(this, args))
            {
                Demoted -= handler;
            }
        }

        private PromotedInstance GetLocalPromotedInstance()
        {
            return new PromotedInstance
            {
                IsLocal = true,
                BaseAddress = LocalBaseAddress,
                InstanceName = LocalInstanceName
            };
        }

        private bool CompareExchange(ref PromotedInstance location, out PromotedInstance previous,
                                     PromotedInstance value, string name)
        {
            lock (_promotedInstanceMutex)
            {
                previous = location;

                // Assigning the same value reports no change, so no PromotedInstanceChanged event
                // follows.
                if (value == previous)
                {
                    return false;
                }


                // Clearing is refused when the recorded instance has another name. Example: record
                // holds B and A demotes with name A; B stays recorded and false is returned.
                if (value == null && previous != null && previous.InstanceName != name)
                {
                    return false;
                }

                // Writes through the ref parameter, here _promotedInstance, while still holding
                // the lock.
                location = value;

                return true;
            }
        }

        private void UpdatePromotedInstance(string name, PromotedInstance instance)
        {
            PromotedInstance previous;
            if (CompareExchange(ref _promotedInstance, out previous, instance, name))
            {
                // The event is raised outside the lock, with the previous and new values captured
                // inside it.
                OnPromotedInstanceChanged(new PromotedInstanceChangedEventArgs
                {
                    CurrentPromotedInstance = instance,
                    PreviousPromotedInstance = previous
                });
            }
        }

        private void UpdatePromotedInstanceIfNeeded(RemoteInstance remoteInstance)
        {
            if (!HasRelationship(remoteInstance)) return;

            // A related remote that announces it is not promoted clears the record only if the
            // record names it, per CompareExchange.
            UpdatePromotedInstance(remoteInstance.InstanceName, remoteInstance.IsFailoverPromoted ? remoteInstance : null);
        }
    }
}
