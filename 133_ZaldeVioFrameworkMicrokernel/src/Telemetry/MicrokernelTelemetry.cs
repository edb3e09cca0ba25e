/*
 * Turns metric reports into TelemetryMetricMessage publications on the message hub. Kernel-level
 * metrics are tagged with the microkernel instance name, and plugin metrics with the plugin's
 * context and short name. Plugins get their ITelemetry from Resolve: either a PluginTelemetry that
 * holds only the plugin id and forwards each report back here, or DisabledTelemetry. Because this
 * class is a MarshalByRefObject and PluginTelemetry is serializable, a PluginTelemetry copied into
 * another app domain reaches this object through a remoting proxy.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.PubSub;
using ZaldeVio.Framework.Microkernel.Plugins;
using ZaldeVio.Framework.Telemetry;

namespace ZaldeVio.Framework.Microkernel.Telemetry
{
    [Export(typeof(ITelemetry))]
    [Export(typeof(IMicrokernelTelemetry))]
    [Export(typeof(IResolverProvider))]
    public class MicrokernelTelemetry : MarshalByRefObject, ITelemetry, IMicrokernelTelemetry, IResolverProvider
    {
        private const string MicrokernelComponentName = "Microkernel";

        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IMicrokernelInstance MicrokernelInstance { get; set; }

        [Import]
        public IMessageHubService MessageHub { get; set; }

        [Import]
        internal IPluginsManager PluginsManager { get; set; }

        [Import]
        internal ISystemProperties SystemProperties { get; set; }

        public bool IsEnabled
        {
            get
            {
                bool enabled;
                // Only a value that bool.TryParse accepts as true enables telemetry; a missing
                // value, "1" or "yes" all give false.
                return bool.TryParse(SystemProperties.Get<string>(DefaultSystemProperties.TelemetryEnabled), out enabled) && enabled;
            }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoting proxy alive for as long as plugins hold it, instead
            // of letting it expire.
            return null;
        }

        public void ReportMetric(string name, double value, string unit = "")
        {
            // The null-conditional chain leaves InstanceName null while the microkernel instance
            // is unresolved; node and logical names are always null for kernel-level metrics.
            var telemetryMetric = new TelemetryMetric
            {
                InstanceName = MicrokernelInstance?.ResolvedInstance?.Instance?.Name,
                ComponentName = MicrokernelComponentName,
                NodeName = null,
                LogicalName = null,
                Name = name,
                Value = value,
                Unit = unit
            };
            PublishMetric(telemetryMetric);
        }

        public void ReportMetric(Guid pluginId, string name, double value, string unit = "")
        {
            PluginInstance pluginInstance;
            // An unknown plugin id, or a lookup that throws, drops the metric with only a debug
            // log line.
            if (TryGetPluginInstance(pluginId, out pluginInstance))
            {
                var telemetryMetric = new TelemetryMetric
                {
                    InstanceName = pluginInstance.Context.InstanceName,
                    ComponentName = pluginInstance.Descriptor.ShortName,
                    NodeName = pluginInstance.Context.NodeName,
                    LogicalName = pluginInstance.Context.ServiceLogicalName,
                    Name = name,
                    Value = value,
                    Unit = unit
                };
                PublishMetric(telemetryMetric);
            }
            else
            {
                Logger.WriteDebug($"It was impossible to register the telemetry metric {name} for the plugin id {pluginId}.");
            }
        }

        public T Resolve<T>(Guid pluginId, string key = null)
            where T : class
        {
            // Only ITelemetry is served; any other type gets null.
            if (typeof(T) == typeof(ITelemetry))
            {
                // The enabled check happens at resolve time. A plugin resolved while telemetry is
                // disabled keeps DisabledTelemetry even if it is enabled later.
                if (!IsEnabled)
                {
                    return new DisabledTelemetry() as T;
                }
                return new PluginTelemetry(pluginId, this) as T;
            }
            return default(T);
        }

        private bool TryGetPluginInstance(Guid pluginId, out PluginInstance pluginInstance)
        {
            pluginInstance = null;
            try
            {
                // The assignment inside the comparison fills the out parameter; a null plugin
                // gives false.
                return null != (pluginInstance = PluginsManager.GetPlugin(pluginId));
            }
            catch
            {
                // Every exception from the plugins manager is turned into false here.
                return false;
            }
        }

        private void PublishMetric(TelemetryMetric telemetryMetric)
        {
            // The result of PublishAsync is not awaited, so this method returns before the message
            // is published.
            MessageHub.PublishAsync(new TelemetryMetricMessage {Metrics = new[] {telemetryMetric}});
        }
    }

    /// <summary>
    /// Serialized by value into a plugin's domain, where _microkernelTelemetry becomes a proxy to
    /// the kernel object.
    /// </summary>
    [Serializable]
    public class PluginTelemetry : ITelemetry
    {
        private readonly Guid _pluginId;
        private readonly IMicrokernelTelemetry _microkernelTelemetry;

        public PluginTelemetry(Guid pluginId, IMicrokernelTelemetry microkernelTelemetry)
        {
            _pluginId = pluginId;
            _microkernelTelemetry = microkernelTelemetry;
        }

        /// <summary>
        /// Asks the kernel every time, so this reflects the current setting, unlike the choice
        /// Resolve made.
        /// </summary>
        public bool IsEnabled => _microkernelTelemetry.IsEnabled;

        public void ReportMetric(string name, double value, string unit = "")
        {
            _microkernelTelemetry.ReportMetric(_pluginId, name, value, unit);
        }
    }
}
