/*
 * Provides microkernel tracing, receives trace writes from plugins and offers time-limited trace
 * switches. Every accepted write becomes a TraceMessage stamped with the kernel instance name and
 * is published on the message hub. Enable turns tracing on and arms a one-minute timer that turns
 * it off again. Enabling a plugin goes through a PluginTraceController created inside the plugin's
 * AppDomain, which flips the IsEnabled flag of that domain's PluginTrace. OnMicrokernelStarting
 * subscribes to plugin unloads so that per-plugin timers and controllers are dropped, and
 * OnMicrokernelStopping must be called to unsubscribe.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Tracing;

namespace ZaldeVio.Framework.Microkernel.Tracing
{
    [Export(typeof(ITrace))]
    [Export(typeof(ITraceSwitch))]
    [Export(typeof(IResolverProvider))]
    [Export(typeof(IPluginTraceWriter))]
    [Export(typeof(IMicrokernelExtension))]
    public class MicrokernelTrace : MarshalByRefObject, ITrace, IPluginTraceWriter, ITraceSwitch, IMicrokernelExtension, IResolverProvider, IDisposable
    {
        [Import]
        internal IScheduler Scheduler { get; set; }

        [Import]
        internal IMessageHubService MessageHub { get; set; }

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal IMicrokernelInstance MicrokernelInstance { get; set; }

        /// <summary>
        /// Read on every write, so the instance must be resolved before the first message is built.
        /// </summary>
        private string InstanceName
        {
            get { return MicrokernelInstance.ResolvedInstance.Instance.Name; }
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// A null lifetime service gives the remote proxy an unlimited lease, so plugins holding it
        /// do not lose it after idling.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        /// <summary>
        /// The kernel's own writes are sent with source name "Microkernel" and an empty source id.
        /// They are dropped while IsEnabled is false.
        /// </summary>
        public void Write(string content, string sourceFilePath = "", int sourceLineNumber = 0)
        {
            if (IsEnabled == true)
            {
                WriteImpl(MicrokernelComponentName, string.Empty, DateTime.UtcNow, content, sourceFilePath, sourceLineNumber);
            }
        }

        /// <summary>
        /// Plugin writes do not check IsEnabled here, because PluginTrace already checks its own
        /// flag. Writes for an unknown plugin id, or one whose lookup throws, are dropped.
        /// </summary>
        public void Write(Guid pluginId, DateTime timeStamp, string content, string sourceFilePath, int sourceLineNumber)
        {
            PluginInstance pluginInstance;
            if (TryGetPluginInstance(pluginId, out pluginInstance) == true)
            {
                WriteImpl(pluginInstance.Descriptor.ShortName, pluginInstance.Id.ToString(), timeStamp, content, sourceFilePath, sourceLineNumber);
            }
        }

        /// <summary>
        /// Each call pushes the automatic disable a full TraceWindow ahead. Enabling at 0 s and
        /// again at 40 s switches tracing off at about 100 s.
        /// </summary>
        public void Enable()
        {
            IsEnabled = true;
            ScheduleDisable();
        }

        public void Disable()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// No disable timer is armed when no controller could be made, for example an unknown
        /// plugin or one with no AppDomain, or when the plugin domain has no PluginTrace to enable.
        /// </summary>
        public void Enable(System.Guid pluginId)
        {
            var controller = GetPluginTraceController(pluginId);

            if (controller == null)
            {
                return;
            }

            var enabled = controller.TryEnable();

            if (enabled == false)
            {
                return;
            }

            ScheduleDisable(pluginId);
        }

        public void Disable(System.Guid pluginId)
        {
            var controller = GetPluginTraceController(pluginId);
            // The controller is null when the plugin or its domain could not be found.
            controller?.Disable();
        }

        public void OnMicrokernelStarting()
        {
            PluginsManager.PluginUnloaded += OnPluginUnloaded;
        }

        public void OnMicrokernelStopping()
        {
            PluginsManager.PluginUnloaded -= OnPluginUnloaded;
        }

        /// <summary>
        /// ITraceSwitch resolves to this shared object. ITrace resolves to a new PluginTrace bound
        /// to the plugin id on each call, and that trace writes back through this object. Any other
        /// type gives null.
        /// </summary>
        public T Resolve<T>(Guid pluginId, string key = null) where T : class
        {
            if (typeof(T) == typeof(ITraceSwitch))
            {
                return this as T;
            }

            if (typeof(T) == typeof(ITrace))
            {
                return new PluginTrace(pluginId, this) as T;
            }

            return null;
        }

        public void Dispose()
        {
            // Disposes every disable timer but leaves the dictionary entries in place.
            foreach (var timer in _disableTimers.Values)
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Drops the unloaded plugin's timer and cached controller, so a later Enable for the same
        /// id starts fresh.
        /// </summary>
        private void OnPluginUnloaded(PluginInstance pluginInstance)
        {
            ITimer pluginTraceDisableTimer;

            if (_disableTimers.TryRemove(pluginInstance.Id, out pluginTraceDisableTimer) == true)
            {
                pluginTraceDisableTimer.Dispose();
            }

            PluginTraceController _;
            _pluginTraceControllers.TryRemove(pluginInstance.Id, out _);
        }

        /// <summary>
        /// Guid.Empty, the default, stands for the kernel itself. One timer is created per id,
        /// named "Trace_Microkernel" or "Trace_&lt;guid&gt;", and it calls Disable() or
        /// Disable(guid) as fits. Every call then re-arms it through Change with TraceWindow as due
        /// time and the -1 ms span as period.
        /// </summary>
        private void ScheduleDisable(Guid componentId = default(Guid))
        {
            _disableTimers.GetOrAdd(componentId, guid =>
            {
                var isPluginId = guid != Guid.Empty;
                var traceSource = isPluginId ? guid.ToString() : MicrokernelComponentName;
                Action disableAction = isPluginId ? new Action(() => Disable(guid)) : Disable;
                var timerName = TraceTimerPrefix.Fmt(traceSource);
                return Scheduler.CreateTimer(timerName, disableAction, NegativeTimeSpan);
            }).Change(TraceWindow, NegativeTimeSpan);
        }

        private void WriteImpl(string sourceName, string sourceId, DateTime timeStamp, string content, string sourceFilePath, int sourceLineNumber)
        {
            var traceMessage = new TraceMessage
            {
                Microkernel = InstanceName,
                SourceName = sourceName,
                SourceId = sourceId,
                TimeStamp = timeStamp,
                Content = content,
                SourceFile = Path.GetFileName(sourceFilePath),
                SourceLineNumber = sourceLineNumber
            };

            // The publish call is not waited on here.
            MessageHub.PublishAsync(traceMessage);
        }

        /// <summary>
        /// Exceptions from GetPlugin count as "not found".
        /// </summary>
        private bool TryGetPluginInstance(Guid pluginId, out PluginInstance pluginInstance)
        {
            try
            {
                pluginInstance = PluginsManager.GetPlugin(pluginId);
                return pluginInstance != null;
            }
            catch
            {
                pluginInstance = null;
            }
            return false;
        }

        private PluginTraceController GetPluginTraceController(Guid pluginId)
        {
            // A new id runs the add factory. An existing entry keeps its cached controller, or
            // retries creation if the cached value is null, so a failed lookup is stored as null
            // and retried on the next call. ConcurrentDictionary may run these factories more than
            // once when calls race.
            return _pluginTraceControllers.AddOrUpdate(pluginId, AddPluginTraceControllerFactory, UpdatePluginTraceControllerFactory);
        }

        private PluginTraceController AddPluginTraceControllerFactory(Guid pluginId)
        {
            PluginInstance pluginInstance;

            if (TryGetPluginInstance(pluginId, out pluginInstance) == false)
            {
                return null;
            }

            return GetPluginTraceController(pluginInstance);
        }

        private PluginTraceController UpdatePluginTraceControllerFactory(Guid pluginId, PluginTraceController pluginTraceController)
        {
            return pluginTraceController ?? AddPluginTraceControllerFactory(pluginId);
        }

        /// <summary>
        /// Creates the controller inside the plugin's AppDomain from the assembly and type names.
        /// Because the controller is a MarshalByRefObject, the caller gets a proxy, and TryEnable
        /// and Disable then run in the plugin's domain, where its own static data lives.
        /// </summary>
        private static PluginTraceController GetPluginTraceController(PluginInstance pluginInstance)
        {
            if (pluginInstance.Domain == null)
            {
                return null;
            }

            return (PluginTraceController) pluginInstance.Domain.CreateInstance(
                PluginTraceControllerAssemblyFullName, PluginTraceControllerTypeFullName);
        }

        #region Private Fields

        /// <summary>
        /// A -1 ms span, passed as the timer period and as the initial due time.
        /// </summary>
        private static readonly TimeSpan NegativeTimeSpan = TimeSpan.FromMilliseconds(-1);

        private static readonly TimeSpan TraceWindow = TimeSpan.FromMinutes(1);

        private const string MicrokernelComponentName = "Microkernel";

        private const string TraceTimerPrefix = "Trace_{0}";

        /// <summary>
        /// One disable timer per id, with Guid.Empty for the kernel.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ITimer> _disableTimers = new ConcurrentDictionary<Guid, ITimer>();

        /// <summary>
        /// Caches one controller proxy per plugin id. Values may be null after a failed lookup.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, PluginTraceController> _pluginTraceControllers = new ConcurrentDictionary<Guid, PluginTraceController>();

        private static readonly Type PluginTraceControllerType = typeof(PluginTraceController);
        /// <summary>
        /// Type and assembly full names let another AppDomain load and create the controller.
        /// </summary>
        private static readonly string PluginTraceControllerTypeFullName = PluginTraceControllerType.FullName;
        private static readonly string PluginTraceControllerAssemblyFullName = PluginTraceControllerType.Assembly.FullName;

        /// <summary>
        /// Runs inside a plugin's AppDomain and has an unlimited lease, so the kernel's proxy stays
        /// valid.
        /// </summary>
        internal class PluginTraceController : MarshalByRefObject
        {
            public override object InitializeLifetimeService() { return null; }

            public bool TryEnable()
            {
                var trace = GetPluginTrace();

                if (trace == null)
                {
                    return false;
                }

                trace.IsEnabled = true;

                return true;
            }

            public void Disable()
            {
                var trace = GetPluginTrace();

                if (trace != null)
                {
                    trace.IsEnabled = false;
                }
            }

            /// <summary>
            /// Looks up the composition container kept in the domain's PluginStaticData, then the
            /// ITrace export cast to PluginTrace. It returns null when there is no container, when
            /// the export throws, or when the export is not a PluginTrace.
            /// </summary>
            private static PluginTrace GetPluginTrace()
            {
                var container = PluginStaticData.Get<CompositionContainer>(PluginStaticData.PluginCompositionContainer);

                if (container == null)
                {
                    return null;
                }

                try
                {
                    return container.GetExportedValue<ITrace>() as PluginTrace;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

    }
}
