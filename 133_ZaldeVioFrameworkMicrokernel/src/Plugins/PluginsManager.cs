/*
 * Drives registered plugins through a fixed lifecycle: Uncreated, Created, Resolved, Prepared,
 * Loaded, Started, then Stopped, and back to Uncreated on unload. Each stage gets its own isolated
 * domain, a loader and calls on the plugin. Every bulk operation picks the instances in the
 * required state that are not already mid-transition and marks them as transitioning. It then runs
 * the stage handler on them in parallel, limited by a semaphore, and bounds each run with a
 * timeout that the plugin can ask to extend. A timeout or exception marks the plugin Faulted, and
 * a one-shot timer later rebuilds it, until too many crashes turn it into a Zombie. File watchers,
 * shared by every manager in the domain, unload and restart a plugin when its assembly file is
 * rewritten.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Exceptions;
using ZaldeVio.Framework.Microkernel.Extensions;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.ZaldeVioDiagnostics;
using ZaldeVio.Framework.Microkernel.Utility;
using ZaldeVio.Framework.PerfCounters.Internals;
using Microsoft.Runtime.CompilerServices;

namespace ZaldeVio.Framework.Microkernel.Plugins
{
    /// <summary>
    /// Exported under three contracts, so a single instance serves as plugin manager, plugin
    /// controller and resolver provider; MarshalByRefObject lets plugin domains call back into it
    /// through a proxy.
    /// </summary>
    [Export(typeof (IPluginsManager))]
    [Export(typeof (IPluginController))]
    [Export(typeof (IResolverProvider))]
    public class PluginsManager : MarshalByRefObject, IPluginsManager, IDisposable, IResolverProvider
    {
        /// <summary>
        /// Resolved once so CreatePluginLoader can instantiate the loader inside each plugin domain
        /// by assembly and type name.
        /// </summary>
        private static readonly Type PluginLoaderType = typeof (PluginLoader);
        private static readonly string PluginLoaderTypeFullName = PluginLoaderType.FullName;
        private static readonly string PluginLoaderAssemblyFullName = PluginLoaderType.Assembly.FullName;
        /// <summary>
        /// A span of -1 ms is the standard "wait forever" value; it is used for semaphore waits,
        /// for debug mode and for quarantined plugins.
        /// </summary>
        private static readonly TimeSpan Infinite = TimeSpan.FromMilliseconds(-1);

        /// <summary>
        /// Every registered plugin instance. Entries are only added by RegisterPlugin and removed
        /// only by Dispose. WithNonTransitioningInstances locks on this list while it selects a
        /// batch.
        /// </summary>
        private readonly IList<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> _pluginInstances =
            new List<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance>();

        /// <summary>
        /// One-shot retry timer: Fault re-arms it with PluginRestartInterval and an infinite
        /// period. Several faults close together keep pushing the single due time out, so they are
        /// retried in one batch.
        /// </summary>
        private readonly Timer _retryTimer;
        /// <summary>
        /// Lazy because the value reads imported properties, which MEF sets only after the
        /// constructor has run; it is computed on first use and then fixed for the manager's
        /// lifetime.
        /// </summary>
        private readonly Lazy<TimeSpan> _lazyDefaultTimeout;
        private readonly Lazy<int> _lazyDegreeOfParallelism;

        private readonly MicrokernelPerfCountersHolder _perfCounterHolder = new MicrokernelPerfCountersHolder();

        /// <summary>
        /// Plugin ids that asked for one more timeout period. A request counts only once: the
        /// timeout handling removes it when it grants the extension.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, bool> _additionalTimeRequests =
            new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Plugin ids that asked for no timeout at all during their current transition; consumed
        /// the same way as additional-time requests.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, bool> _endlessTimeRequests =
            new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Every event starts with a no-op handler, so raising one needs no null check. Events are
        /// raised inside the timed handler, so slow subscribers count against the plugin's timeout.
        /// </summary>
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginCreated = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginResolving = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginResolved = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginPreparing = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginPrepared = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginLoading = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginLoaded = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginStarting = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginStarted = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginStopping = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginStopped = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginUnloading = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginUnloaded = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginCrashed = EmptyHandler;
        public event Action<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginDied = EmptyHandler;

        /// <summary>
        /// Falls back to a logger that discards output until the container supplies one.
        /// </summary>
        [Import]
        internal ILogger Log { get; set; } = EmptyLogger.Instance;

        /// <summary>
        /// All exported resolvers; the full array is handed to every plugin loader.
        /// </summary>
        [ImportMany]
        [UsedImplicitly]
        internal IResolver[] Resolvers { get; set; } = new IResolver[0];

        /// <summary>
        /// RestartFaulted gives up only when CrashCount is strictly greater than this value. With
        /// 10, a plugin that keeps failing is rebuilt while its count is 1 through 10, and it
        /// becomes a Zombie when the timer finds it at 11.
        /// </summary>
        internal int MaxCrashCount { get; set; } = 10;
        /// <summary>
        /// Milliseconds between a fault and the retry timer firing.
        /// </summary>
        internal int PluginRestartInterval { get; set; } = 5000;
        /// <summary>
        /// Lower bound for the default per-stage timeout outside debug mode.
        /// </summary>
        internal TimeSpan MinimumWaitTime { get; set; } = TimeSpan.FromMilliseconds(15000);
        /// <summary>
        /// For example, 4 logical processors give 8 concurrent transitions.
        /// </summary>
        private static int DefaultDegreeOfParallelism => Environment.ProcessorCount * 2;
        private TimeSpan DefaultTimeout => _lazyDefaultTimeout.Value;
        private int DegreeOfParallelism => _lazyDegreeOfParallelism.Value;

        [Import]
        internal IMicrokernel Microkernel { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        [Import]
        internal IFileSystemWatcherFactory FileSystemWatcherFactory { get; set; }

        [Import]
        internal IIsolationStrategyAwareAppDomainFactory AppDomainFactory { get; set; }

        /// <summary>
        /// Imports are not available yet, so values that depend on them are deferred through Lazy.
        /// </summary>
        public PluginsManager()
        {
            _lazyDefaultTimeout = new Lazy<TimeSpan>(GetDefaultTimeout);
            _lazyDegreeOfParallelism = new Lazy<int>(GetDegreeOfParallelism);

            // The single-argument Timer constructor creates the timer without a due time, so
            // nothing fires until Fault arms it.
            _retryTimer = new Timer(RestartFaultedPlugins);
        }

        /// <summary>
        /// Returns the live list itself, not a copy.
        /// </summary>
        public IEnumerable<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance> PluginInstances => _pluginInstances;

        /// <summary>
        /// Returning null gives the remoting object an infinite lease, so proxies held by plugin
        /// domains do not expire while the manager is alive.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The order matters: plugins are stopped and unloaded while the list still holds them, and
        /// only then is the list cleared. Because the watcher dictionary is static, the last step
        /// disposes the watchers of every manager in the domain.
        /// </summary>
        public void Dispose()
        {
            UnloadAll();
            _pluginInstances.Clear();
            _retryTimer.Dispose();
            LiveReloadWatchers.Keys.ToList().ForEach(DisposeWatcher);
            _endlessTimeRequests.Clear();
            _additionalTimeRequests.Clear();
        }

        /// <summary>
        /// Only IPluginController is supplied, built around this manager; any other T gives null.
        /// An unknown pluginId throws from GetDescriptor.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null)
            where T : class
        {
            if (typeof (T) == typeof (IPluginController))
            {
                return new PluginController(pluginId, GetDescriptor(pluginId), this.Log, this) as T;
            }

            return default(T);
        }

        /// <summary>
        /// Unauthorized descriptors are logged and dropped, so they never get an instance and no
        /// lifecycle call reaches them.
        /// </summary>
        public void RegisterPlugin(PluginDescriptor descriptor, PluginContext context)
        {
            if (!descriptor.IsAuthorized)
            {
                string fmtError =
                    ("Plugin {0} does not have a valid signature.\n" +
                     "Plugins must be signed with a valid public key.\n" +
                     "Check .keys files on ZaldeVioBin folder to see the list of valid public key tokens.\n" +
                     "This plugin will NOT be executed.").Fmt(descriptor.ShortName).SurroundWith('*');
                Log.WriteDebug("Unauthorized plugin detected.\n{0}".Fmt(fmtError));
                Log.Write(56, descriptor.ShortName);
                return;
            }

            _pluginInstances.Add(new ZaldeVio.Framework.Microkernel.Plugins.PluginInstance(descriptor, context));
        }

        /// <summary>
        /// First throws InvalidOperationException when no instance has this id; GetPlugin behaves
        /// the same.
        /// </summary>
        public PluginDescriptor GetDescriptor(Guid pluginId)
        {
            return _pluginInstances.First(instance => instance.Id == pluginId).Descriptor;
        }

        public PluginInstance GetPlugin(Guid pluginId)
        {
            return _pluginInstances.First(instance => instance.Id == pluginId);
        }

        /// <summary>
        /// Copies the instance's current context, descriptor and state into a separate info object.
        /// </summary>
        public PluginInstanceInfo GetPluginInfo(Guid pluginId)
        {
            var pluginInstance = GetPlugin(pluginId);

            return new PluginInstanceInfo
            {
                Context = pluginInstance.Context,
                Descriptor = pluginInstance.Descriptor,
                Id = pluginId,
                State = pluginInstance.State
            };
        }

        /// <summary>
        /// Moves every Uncreated, non-transitioning instance to Created.
        /// </summary>
        public void CreateAll()
        {
            ExecutePluginMethod(PluginState.Uncreated, Create);
        }

        public void CreateSome(Func<PluginInstance, bool> filter)
        {
            ExecutePluginMethod(instance => instance.State == PluginState.Uncreated && filter(instance), Create);
        }

        /// <summary>
        /// Each *All stage first runs the stages before it, so StartAll alone takes an Uncreated
        /// plugin all the way to Started. A stage picks only instances in exactly the previous
        /// state, so a plugin that faults during Create is Faulted and is skipped by Resolve and
        /// every later stage in that call.
        /// </summary>
        public void ResolveAll()
        {
            CreateAll();
            ExecutePluginMethod(PluginState.Created, Resolve);
        }

        /// <summary>
        /// The filter is applied again at each chained stage, together with the state check for
        /// that stage.
        /// </summary>
        public void ResolveSome(Func<PluginInstance, bool> filter)
        {
            CreateSome(filter);
            ExecutePluginMethod(instance => instance.State == PluginState.Created && filter(instance), Resolve);
        }

        public void PrepareAll()
        {
            ResolveAll();
            ExecutePluginMethod(PluginState.Resolved, Prepare);
        }

        public void PrepareSome(Func<PluginInstance, bool> filter)
        {
            ResolveSome(filter);
            ExecutePluginMethod(instance => instance.State == PluginState.Resolved && filter(instance), Prepare);
        }

        public void LoadAll()
        {
            PrepareAll();
            ExecutePluginMethod(PluginState.Prepared, Load);
        }

        public void LoadSome(Func<PluginInstance, bool> filter)
        {
            PrepareSome(filter);
            ExecutePluginMethod(instance => instance.State == PluginState.Prepared && filter(instance), Load);
        }

        public void StartAll()
        {
            LoadAll();
            ExecutePluginMethod(PluginState.Loaded, Start);
        }

        public void StartSome(Func<PluginInstance, bool> filter)
        {
            LoadSome(filter);
            ExecutePluginMethod(instance => instance.State == PluginState.Loaded && filter(instance), Start);
        }

        /// <summary>
        /// Stopping does not chain: only instances that are exactly Started are touched.
        /// </summary>
        public void StopAll()
        {
            ExecutePluginMethod(PluginState.Started, Stop);
        }

        public void StopSome(Func<PluginInstance, bool> filter)
        {
            ExecutePluginMethod(instance => instance.State == PluginState.Started && filter(instance), Stop);
        }

        /// <summary>
        /// After the stop pass, every non-transitioning instance is unloaded, whatever its state,
        /// including Faulted, Zombie and Uncreated. Unload's null-conditional calls make the
        /// uncreated case a reset to Uncreated.
        /// </summary>
        public void UnloadAll()
        {
            StopAll();
            ExecutePluginMethod(AllPluginInstances, Unload);
        }

        /// <summary>
        /// Unloads every match in any state, not only the ones just stopped.
        /// </summary>
        public void UnloadSome(Func<PluginInstance, bool> filter)
        {
            StopSome(filter);
            ExecutePluginMethod(filter, Unload);
        }

        /// <summary>
        /// Goes through every registered instance in turn, calling WaitPendingTransition on each.
        /// </summary>
        public void WaitForPendingTransitions()
        {
            foreach (var instance in PluginInstances)
            {
                instance.WaitPendingTransition();
            }
        }

        /// <summary>
        /// An unknown id throws before the action runs.
        /// </summary>
        public void WithPluginInstance(Guid pluginId, Action<PluginInstance> action)
        {
            action(GetPlugin(pluginId));
        }

        /// <summary>
        /// Meant to be called by a plugin during a slow transition; it only takes effect if the
        /// current handler then times out.
        /// </summary>
        public void RequestAdditionalTime(Guid pluginId)
        {
            _additionalTimeRequests[pluginId] = true;
        }

        public void RequestEndlessTime(Guid pluginId)
        {
            _endlessTimeRequests[pluginId] = true;
        }

        /// <summary>
        /// Assigns the new state only when the current state equals comparand; otherwise the call
        /// does nothing.
        /// </summary>
        public void CompareExchangeState(Guid pluginId, PluginState state, PluginState comparand)
        {
            var instance = GetPlugin(pluginId);
            if (instance.State == comparand)
            {
                instance.State = state;
            }
        }

        /// <summary>
        /// The finally block frees the semaphore slot and clears IsTransitioningState even when the
        /// function throws, so the instance can be picked by the next batch.
        /// </summary>
        private static async Task ExecuteAsync(
            PluginInstance instance,
            Func<PluginInstance, Task> function,
            Semaphore semaphore
        )
        {
            await semaphore.WaitOneAsync(Infinite).ConfigureAwait(false);
            try
            {
                await function(instance).ConfigureAwait(false);
            }
            finally
            {
                semaphore.Release();
                instance.IsTransitioningState = false;
            }
        }

        /// <summary>
        /// A lazy iterator: no work starts until the caller materializes it with ToArray, which
        /// starts every execution at once, with the semaphore limiting how many run at the same
        /// time.
        /// </summary>
        private static IEnumerable<Task> GetExecutions(
            IEnumerable<PluginInstance> instances,
            Func<PluginInstance, Task> function,
            Semaphore semaphore
        )
        {
            foreach (var instance in instances)
            {
                yield return ExecuteAsync(instance, function, semaphore);
            }
        }

        /// <summary>
        /// The Debug system property disables timeouts. Otherwise the result is the larger of the
        /// kernel startup time and MinimumWaitTime: a 30 s startup gives 30 s, and a 10 s startup
        /// gives 15 s.
        /// </summary>
        private TimeSpan GetDefaultTimeout()
        {
            if (SystemProperties.Get(DefaultSystemProperties.Debug, false))
            {
                return Infinite;
            }

            if (Microkernel.StartupTime.IsGreaterThan(MinimumWaitTime))
            {
                return Microkernel.StartupTime;
            }

            return MinimumWaitTime;
        }

        /// <summary>
        /// A missing or blank property silently gives the default. "4" gives 4, while "0", "-2" or
        /// "abc" fall back to the default with a debug message.
        /// </summary>
        private int GetDegreeOfParallelism()
        {
            var degreeOfParallelism = SystemProperties.Get("PluginsManagerDegreeOfParallelism", (string) null);
            
            if (string.IsNullOrWhiteSpace(degreeOfParallelism))
            {
                return DefaultDegreeOfParallelism;
            }

            if (int.TryParse(degreeOfParallelism, out var result) && result > 0)
            {
                return result;
            }

            var defaultValue = DefaultDegreeOfParallelism;
            Log.WriteDebug("'{0}' is not a valid value for the '{1}' system property. '{2}' will be used instead."
                .Fmt(degreeOfParallelism, "PluginsManagerDegreeOfParallelism", defaultValue));

            return defaultValue;
        }

        /// <summary>
        /// Quarantine is set after a handler has timed out; from then on that plugin's stages are
        /// never cut short.
        /// </summary>
        private TimeSpan GetTimeout(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            return pluginInstance.IsInQuarantine ? Infinite : DefaultTimeout;
        }

        /// <summary>
        /// A fresh semaphore per batch, with initial and maximum count both equal to the degree, so
        /// each batch can run that many handlers at once.
        /// </summary>
        private Semaphore GetSemaphore()
        {
            return new Semaphore(DegreeOfParallelism, DegreeOfParallelism);
        }

        /// <summary>
        /// Builds the plugin's isolation: a domain from the factory, a loader created inside it,
        /// then the plugin object from the loader. State is set to Created before the event is
        /// raised and before live reload is enabled. On failure the Domain and Loader already
        /// assigned stay on the instance, and the later Unload call tears them down.
        /// </summary>
        private void Create(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                _perfCounterHolder.PluginCreateElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                Log.WriteDebug("Creating plugin: {0} version {1}...".Fmt(pluginInstance.Descriptor.AssemblyFile,
                    pluginInstance.Descriptor.Version));
                pluginInstance.Domain = AppDomainFactory.CreateNew(pluginInstance);
                pluginInstance.Loader = CreatePluginLoader(pluginInstance);
                pluginInstance.Plugin = pluginInstance.Loader.Create();
                pluginInstance.State = PluginState.Created;

                PluginCreated(pluginInstance);

                EnableLiveReloadForPlugin(pluginInstance);
                Log.WriteDebug("Plugin {0} created!".Fmt(pluginInstance.Descriptor.AssemblyFile));

                _perfCounterHolder.PluginCreateElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();
            }
            catch (Exception ex)
            {
                Log.Write(MicrokernelLogs.ErrorCreatingPlugin, pluginInstance.Descriptor.ShortName);
                throw new PluginCreateException(pluginInstance.Descriptor.PluginTypeFullName, ex);
            }
        }

        /// <summary>
        /// Delegates to the loader's Resolve between the Resolving and Resolved events; the state
        /// changes only if the loader call returns.
        /// </summary>
        private void Resolve(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                _perfCounterHolder.PluginResolveElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                PluginResolving(pluginInstance);
                pluginInstance.Loader.Resolve();
                pluginInstance.State = PluginState.Resolved;
                PluginResolved(pluginInstance);

                Log.WriteDebug("Plugin {0} resolved!".Fmt(pluginInstance.Descriptor.AssemblyFile));
                _perfCounterHolder.PluginResolveElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();
            }
            catch (Exception ex)
            {
                Log.Write(MicrokernelLogs.ErrorResolvingPlugin, pluginInstance.Descriptor.ShortName);
                throw new PluginResolveException(pluginInstance.Descriptor.PluginTypeFullName, ex);
            }
        }

        /// <summary>
        /// Same pattern as Resolve, for the loader's Prepare step.
        /// </summary>
        private void Prepare(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                _perfCounterHolder.PluginPrepareElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                PluginPreparing(pluginInstance);
                pluginInstance.Loader.Prepare();
                pluginInstance.State = PluginState.Prepared;
                PluginPrepared(pluginInstance);

                Log.WriteDebug("Plugin {0} prepared!".Fmt(pluginInstance.Descriptor.AssemblyFile));
                _perfCounterHolder.PluginPrepareElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();
            }
            catch (Exception ex)
            {
                Log.Write(MicrokernelLogs.ErrorPreparingPlugin, pluginInstance.Descriptor.ShortName);
                throw new PluginPrepareException(pluginInstance.Descriptor.PluginTypeFullName, ex);
            }
        }

        /// <summary>
        /// The loader's Load runs before the plugin's own OnLoad; both must succeed before the
        /// state becomes Loaded.
        /// </summary>
        private void Load(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                _perfCounterHolder.PluginLoadElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                PluginLoading(pluginInstance);
                pluginInstance.Loader.Load();
                pluginInstance.Plugin.OnLoad();
                pluginInstance.State = PluginState.Loaded;
                PluginLoaded(pluginInstance);

                Log.WriteDebug("Plugin {0} loaded!".Fmt(pluginInstance.Descriptor.AssemblyFile));

                _perfCounterHolder.PluginLoadElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();
            }
            catch (Exception ex)
            {
                Log.Write(MicrokernelLogs.ErrorLoadingPlugin, pluginInstance.Descriptor.ShortName);
                throw new PluginLoadException(pluginInstance.Descriptor.PluginTypeFullName, ex);
            }
        }

        /// <summary>
        /// A successful start resets CrashCount, so MaxCrashCount limits consecutive failed
        /// restarts, not failures over the plugin's whole life.
        /// </summary>
        private void Start(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                _perfCounterHolder.PluginStartElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                PluginStarting(pluginInstance);

                pluginInstance.Plugin.OnStart();
                pluginInstance.State = PluginState.Started;
                pluginInstance.CrashCount = 0;

                PluginStarted(pluginInstance);
                _perfCounterHolder.PluginStartElapsedTime.Get(
                    pluginInstance.Descriptor.ShortName)
                    .Register();

                Log.WriteDebug("Plugin {0} started!".Fmt(pluginInstance.Descriptor.AssemblyFile));
            }
            catch (Exception ex)
            {
                Log.Write(MicrokernelLogs.ErrorLoadingPlugin, pluginInstance.Descriptor.ShortName);
                throw new PluginStartException(pluginInstance.Descriptor.AssemblyFile, ex);
            }
        }

        /// <summary>
        /// A RemotingException from OnStop still counts as stopped. Any other exception is wrapped
        /// and leaves the state as Started, and the calling handler then faults the plugin.
        /// </summary>
        private void Stop(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            try
            {
                PluginStopping(pluginInstance);
                try
                {
                    pluginInstance.Plugin.OnStop();
                }
                catch (RemotingException)
                {
                    Log.WriteDebug(
                        "Remoting error while trying to stop plugin '{0}'. It'll be considered stopped."
                        .Fmt(pluginInstance.Descriptor.ShortName)
                    );
                }
                pluginInstance.State = PluginState.Stopped;
                PluginStopped(pluginInstance);

                Log.WriteDebug("Plugin {0} stopped!".Fmt(pluginInstance.Descriptor.AssemblyFile));
            }
            catch (Exception ex)
            {
                throw new PluginStopException(pluginInstance.Descriptor.PluginTypeFullName, ex);
            }
        }

        /// <summary>
        /// Watcher events are disabled first, so file writes during teardown cannot trigger a
        /// reload. Each teardown step is guarded on its own so the next still runs: any error from
        /// OnUnload is swallowed, but only RemotingException is swallowed from disposing the loader
        /// or unloading the domain. Any other error escapes as PluginUnloadException, before the
        /// references are cleared and the state is reset. On success the state returns to
        /// Uncreated, so Create can run on the instance again.
        /// </summary>
        private void Unload(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance, bool notify)
        {
            try
            {
                PluginUnloading(instance);

                DisableLiveReloadPlugin(instance);

                try
                {
                    if (notify)
                    {
                        instance.Plugin?.OnUnload();
                    }
                }
                catch (Exception)
                {
                    Log.WriteDebug("Error during plugin '{0}' unload. Will attempt to unload the AppDomain anyway."
                        .Fmt(instance.Descriptor.ShortName));
                }

                try
                {
                    instance.Loader?.Dispose();
                }
                catch (RemotingException)
                {
                    Log.WriteDebug(
                        "Remoting error while trying to dispose plugin '{0}' loader."
                            .Fmt(instance.Descriptor.ShortName));
                }

                try
                {
                    instance.Domain?.Unload();
                }
                catch (RemotingException)
                {
                    Log.WriteDebug(
                        "Remoting error while trying to dispose unload plugin '{0}' domain."
                        .Fmt(instance.Descriptor.ShortName));
                }

                instance.Loader = null;
                instance.Plugin = null;
                instance.Domain = null;
                instance.State = PluginState.Uncreated;

                PluginUnloaded(instance);

                Log.WriteDebug("Plugin {0} unloaded!".Fmt(instance.Descriptor.AssemblyFile));
            }
            catch (Exception ex)
            {
                throw new PluginUnloadException(instance.Descriptor.AssemblyFile, ex);
            }
        }

        /// <summary>
        /// The normal unload, which lets the plugin run OnUnload.
        /// </summary>
        private void Unload(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance)
        {
            Unload(instance, notify: true);
        }

        // Returns false if any exception was thrown during the unload attempt
        private bool TryUnload(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance)
        {
            try
            {
                Unload(instance, notify: false);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteDebug(
                    "Error while unloading plugin '{0}' in node '{1}'.".Fmt(
                        instance.Descriptor.ShortName,
                        instance.Context.NodeName
                    ), ex
                );
                return false;
            }
        }

        /// <summary>
        /// Faulted plugins are picked up by the retry timer, armed here for PluginRestartInterval
        /// milliseconds from now.
        /// </summary>
        private void Fault(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance)
        {
            instance.CrashCount++;
            instance.State = PluginState.Faulted;
            PluginCrashed(instance);
            _retryTimer.Change(PluginRestartInterval, Timeout.Infinite);
        }

        /// <summary>
        /// A Zombie is not picked by RestartFaultedPlugins, which selects only Faulted instances,
        /// and the timer is not armed.
        /// </summary>
        private void Kill(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance)
        {
            instance.CrashCount++;
            instance.State = PluginState.Zombie;
            PluginDied(instance);
        }

        /// <summary>
        /// Once the crash count is above MaxCrashCount, the plugin is unloaded and left as a zombie
        /// for good. Otherwise it is rebuilt through every step. Start resets
        /// CrashCount to 0 when it succeeds.
        /// </summary>
        private void RestartFaulted(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance pluginInstance)
        {
            // A failure at any rebuild step below throws out of this method, and the calling
            // handler faults the plugin again. That raises CrashCount and re-arms the timer, so
            // each restart attempt counts toward the limit.
            if (pluginInstance.CrashCount > MaxCrashCount)
            {
                Log.Write(MicrokernelLogs.TooManyErrorsLoadingPlugin, pluginInstance.Descriptor.ShortName, MaxCrashCount);
                // Unload resets the state to Uncreated, and the next line overwrites it with
                // Zombie.
                Unload(pluginInstance);
                pluginInstance.State = PluginState.Zombie;
                PluginDied(pluginInstance);
                return;
            }

            Log.WriteDebug("Attempting to restart faulted plugin: {0}".Fmt(pluginInstance.Descriptor.ShortName));
            Unload(pluginInstance);
            Create(pluginInstance);
            Resolve(pluginInstance);
            Prepare(pluginInstance);
            Load(pluginInstance);
            Start(pluginInstance);
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; it blocks until every faulted instance's restart
        /// attempt finishes. Faulted instances already mid-transition are skipped until the timer
        /// fires again.
        /// </summary>
        private void RestartFaultedPlugins(object state)
        {
            ExecutePluginMethod(PluginState.Faulted, RestartFaulted);
        }

        /// <summary>
        /// Old time requests are cleared first, so only requests made while this handler runs can
        /// extend it. The same task is awaited again after each extension, so the handler is never
        /// run twice.
        /// </summary>
        private async Task ExecuteHandlerForInstanceAsync(Action<PluginInstance> handler, PluginInstance instance)
        {
            ConsumeEndlessTimeRequest(instance.Id);
            ConsumeAdditionalTimeRequest(instance.Id);
            bool doOnce = false;
            // Quarantined plugins get an infinite timeout; others use the default.
            var timeout = GetTimeout(instance);
            var task = handler.AsTask(instance);

            do
            {
                try
                {
                    // Cleared on every pass, so the loop repeats only when a timeout was followed
                    // by a granted extension.
                    doOnce = false;
                    await task.TimeoutAfter(timeout).ConfigureAwait(false);
                }
                catch (TaskTimeoutException)
                {
                    // An endless request switches to an infinite wait for the rest of this
                    // handler.
                    if (ConsumeEndlessTimeRequest(instance.Id))
                    {
                        doOnce = true;
                        timeout = Infinite;

                        Log.Write(
                            MicrokernelLogs.PluginRequestedEndlessTime,
                            instance.Descriptor,
                            handler.Method.Name
                        );

                        continue;
                    }

                    // Additional time keeps the same timeout for one more period. With a 15 s
                    // default, a plugin that asks at 10 s is checked again at 30 s, and if it has
                    // not asked again by then it is unloaded.
                    if (ConsumeAdditionalTimeRequest(instance.Id))
                    {
                        doOnce = true;

                        Log.Write(
                            MicrokernelLogs.PluginRequestedAdditionalTime,
                            instance.Descriptor,
                            handler.Method.Name,
                            timeout
                        );

                        continue;
                    }

                    // TryUnload runs before the other arguments are read, so the logged state is
                    // the state after the unload attempt, which is Uncreated if it succeeded.
                    Log.Write(
                        TryUnload(instance) ?
                            MicrokernelLogs.EventIdMisbehavingPluginCouldBeUnloaded :
                            MicrokernelLogs.EventIdMisbehavingPluginCouldNotBeUnloaded,
                        instance.Descriptor,
                        timeout,
                        handler.Method.Name,
                        instance.State
                    );

                    instance.IsInQuarantine = true;
                    Fault(instance);
                }
                catch (PluginUnloadException)
                {
                    // An unload that cannot complete, whether from UnloadAll or from a restart,
                    // makes the plugin a Zombie, which is never retried.
                    Kill(instance);
                    Log.Write(MicrokernelLogs.ErrorUnloadingPlugin, instance.Descriptor.ShortName);
                }
                catch (Exception ex)
                {
                    // Any other failure, including wrapped stage exceptions, marks the plugin
                    // Faulted so the retry timer rebuilds it.
                    Fault(instance);
                    Log.WriteDebug("Plugin has been faulted: {0}".Fmt(instance.Descriptor.AssemblyFile), ex);
                }
            } while (doOnce);
        }

        /// <summary>
        /// The lock covers only selecting and marking the batch, so two overlapping calls cannot
        /// pick the same instance. The handlers run outside the lock, and the call blocks until all
        /// of them finish.
        /// </summary>
        private void WithNonTransitioningInstances(
            Func<PluginInstance, bool> filter,
            Func<PluginInstance, Task> action
        )
        {
            PluginInstance[] instances;

            lock (_pluginInstances)
            {
                instances = _pluginInstances
                    .Where(instance => !instance.IsTransitioningState && filter(instance))
                    .ToArray();

                instances.Each(instance => instance.IsTransitioningState = true);
            }

            using (var semaphore = GetSemaphore())
            {
                Task.WaitAll(GetExecutions(instances, action, semaphore).ToArray());
            }
        }

        private void ExecutePluginMethod(Func<PluginInstance, bool> filter, Action<PluginInstance> handler)
        {
            WithNonTransitioningInstances(filter, instance => ExecuteHandlerForInstanceAsync(handler, instance));
        }

        /// <summary>
        /// Picks the instances whose state is exactly initialState.
        /// </summary>
        private void ExecutePluginMethod(PluginState initialState, Action<PluginInstance> handler)
        {
            ExecutePluginMethod(instance => instance.State == initialState, handler);
        }

        /// <summary>
        /// Loads the loader type by name inside the plugin's domain, along with an array holding
        /// the instance id, descriptor, context, resolvers and logger, and casts the result to
        /// IPluginLoader.
        /// </summary>
        private IPluginLoader CreatePluginLoader(PluginInstance pluginInstance)
        {
            return (IPluginLoader) pluginInstance.Domain.CreateInstance(
                PluginLoaderAssemblyFullName,
                PluginLoaderTypeFullName,
                new object[] {
                pluginInstance.Id,
                pluginInstance.Descriptor,
                pluginInstance.Context,
                Resolvers,
                Log
                });
        }

        /// <summary>
        /// Watchers are keyed by assembly file name, not full path. A watcher left from an earlier
        /// load is re-enabled instead of being recreated, and otherwise a new one watches the
        /// assembly's directory for that file.
        /// </summary>
        private void EnableLiveReloadForPlugin(PluginInstance instance)
        {
            if (!instance.Descriptor.IsLiveReloadEnabled) return;
            var assemblyFile = instance.Descriptor.AssemblyFile;
            IFileSystemWatcher watcher;
            if (LiveReloadWatchers.TryGetValue(assemblyFile, out watcher))
            {
                watcher.EnableRaisingEvents();
                return;
            }
            var directory = Path.GetDirectoryName(instance.Descriptor.AssemblyLocation);
            watcher = FileSystemWatcherFactory.CreateNew(directory, assemblyFile);
            watcher.Created += OnPluginDllChanged;
            watcher.Changed += OnPluginDllChanged;
            watcher.EnableRaisingEvents();
            LiveReloadWatchers.GetOrAdd(assemblyFile, watcher);
        }

        /// <summary>
        /// Static, so it is shared by every PluginsManager in the domain. Each watcher's handlers
        /// belong to the manager that created it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IFileSystemWatcher> LiveReloadWatchers =
            new ConcurrentDictionary<string, IFileSystemWatcher>();

        /// <summary>
        /// Reacts to a Created or Changed event for a watched assembly. The watcher is disabled
        /// first, so the burst of writes from one copy triggers a single reload. Each instance
        /// whose assembly file matches, ignoring case, is unloaded and started again on its own.
        /// Create then re-enables the watcher through EnableLiveReloadForPlugin.
        /// </summary>
        private void OnPluginDllChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            // GetFileName returns null for a null path; the empty string keeps the later Equals
            // call from failing on null.
            var assemblyFile = Path.GetFileName(fileSystemEventArgs.FullPath) ?? "";

            Log.WriteDebug("Live reloading plugin contained on {0}".Fmt(assemblyFile));

            IFileSystemWatcher watcher;
            if (LiveReloadWatchers.TryGetValue(assemblyFile, out watcher)) watcher.DisableRaisingEvents();
            _pluginInstances.Where(a =>
                    a.Descriptor.AssemblyFile.Equals(assemblyFile, StringComparison.InvariantCultureIgnoreCase))
                .ToList().ForEach(_ =>
                {
                    Func<PluginInstance, bool> filter = instance => instance.Id == _.Id;
                    UnloadSome(filter);
                    StartSome(filter);
                });
        }

        /// <summary>
        /// Removing the watcher before unsubscribing and disposing it means a concurrent lookup
        /// cannot re-enable a watcher that is being disposed.
        /// </summary>
        private void DisposeWatcher(string assemblyFile)
        {
            if (LiveReloadWatchers.TryRemove(assemblyFile, out IFileSystemWatcher watcher))
            {
                watcher.DisableRaisingEvents();
                watcher.Created -= OnPluginDllChanged;
                watcher.Changed -= OnPluginDllChanged;
                watcher.Dispose();
            }
        }

        /// <summary>
        /// Removing the entry means one request grants exactly one extension; a later timeout needs
        /// a new request.
        /// </summary>
        private bool ConsumeAdditionalTimeRequest(Guid pluginId)
        {
            return _additionalTimeRequests.TryRemove(pluginId, out var result) && result;
        }

        private bool ConsumeEndlessTimeRequest(Guid pluginId)
        {
            return _endlessTimeRequests.TryRemove(pluginId, out var result) && result;
        }

        /// <summary>
        /// Only silences the watcher; it stays in the dictionary so the next Create can re-enable
        /// it.
        /// </summary>
        private static void DisableLiveReloadPlugin(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance instance)
        {
            if (!instance.Descriptor.IsLiveReloadEnabled) return;
            var assemblyFile = instance.Descriptor.AssemblyFile;
            if (LiveReloadWatchers.TryGetValue(assemblyFile, out IFileSystemWatcher watcher)) watcher.DisableRaisingEvents();
        }

        /// <summary>
        /// Default subscriber for every event.
        /// </summary>
        private static void EmptyHandler(ZaldeVio.Framework.Microkernel.Plugins.PluginInstance unused)
        {
        }

        /// <summary>
        /// Accepts every instance; UnloadAll uses it to reach plugins in any state.
        /// </summary>
        private static readonly Func<ZaldeVio.Framework.Microkernel.Plugins.PluginInstance, bool> AllPluginInstances = _ => true;
    }
}
