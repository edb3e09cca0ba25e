/*
 * Lets a plugin control other plugins through the plugins manager, by id or by short name. Each
 * operation logs under the calling plugin's own short name. It then builds a serializable filter
 * and passes that filter's Filter method to manager calls that act on every matching instance.
 * Name-based start and stop run their steps in order on a background task and block until done
 * unless wait is false.
 */
using System;
using System.Threading.Tasks;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Microkernel.Plugins {
    [Serializable]
    public class PluginController : IPluginController {
        /// <summary>
        /// Id of the plugin that owns this controller; only RequestAdditionalTime uses it, not the
        /// id-based operations.
        /// </summary>
        private readonly Guid _pluginId;
        private readonly IPluginsManager _pluginsManager;
        private readonly PluginDescriptor _descriptor;
        private readonly ILogger _logger;

        public PluginController(Guid pluginId, PluginDescriptor descriptor, ILogger logger, IPluginsManager pluginsManager) {
            _pluginId = pluginId;
            _descriptor = descriptor;
            _logger = logger;
            _pluginsManager = pluginsManager;
        }

        public void Start(Guid pluginId) {
            _logger.Write(MicrokernelLogs.PluginControllerStartingById, _descriptor.ShortName, pluginId);
            var filter = new FilterById(pluginId);
            // Asks the manager to swap state Uncreated for Zombie on this id before StartSome
            // runs.
            _pluginsManager.CompareExchangeState(pluginId, PluginState.Uncreated, PluginState.Zombie);
            _pluginsManager.StartSome(filter.Filter);
        }

        public void Start(string pluginShortName, string nodeName = null, string logicalName = null, bool wait = true) {
            _logger.Write(MicrokernelLogs.PluginControllerStartingByName, _descriptor.ShortName, pluginShortName, nodeName, logicalName);
            // Create, load and start must run in this order for the same filter; with wait false,
            // the caller returns before they finish.
            var task = TaskEx.Run(() => {
                var filter = new FilterByShortName(pluginShortName, nodeName, logicalName);
                _pluginsManager.CreateSome(filter.Filter);
                _pluginsManager.LoadSome(filter.Filter);
                _pluginsManager.StartSome(filter.Filter);
            });
            if (wait) {
                task.Wait();
            }
        }

        public void Stop(Guid pluginId) {
            _logger.Write(MicrokernelLogs.PluginControllerStoppingById, _descriptor.ShortName, pluginId);
            var filter = new FilterById(pluginId);
            // Stopping by id only unloads; unlike the name-based Stop, it makes no StopSome call.
            _pluginsManager.UnloadSome(filter.Filter);
        }

        public void Stop(string pluginShortName, string nodeName = null, string logicalName = null, bool wait = true) {
            _logger.Write(MicrokernelLogs.PluginControllerStoppingByName, _descriptor.ShortName, pluginShortName, nodeName, logicalName);
            var task = TaskEx.Run(() => {
                var filter = new FilterByShortName(pluginShortName, nodeName, logicalName);
                _pluginsManager.StopSome(filter.Filter);
                _pluginsManager.UnloadSome(filter.Filter);
            });
            if (wait) {
                task.Wait();
            }
        }

        public void Restart(Guid pluginId) {
            Stop(pluginId);
            Start(pluginId);
        }

        public void Restart(string pluginShortName, string nodeName = null, string logicalName = null, bool wait = true) {
            // This stop uses the default wait, so it always completes before the start begins;
            // only the start honors the caller's wait.
            Stop(pluginShortName, nodeName, logicalName);
            Start(pluginShortName, nodeName, logicalName, wait);
        }

        public void MoveToQuarantine(Guid pluginId) {
            _logger.Write(MicrokernelLogs.PluginControllerMovingToQuarantine, _descriptor.ShortName, pluginId);
            _pluginsManager.WithPluginInstance(pluginId, new SetToQuarantine(true).Set);
        }

        public void RemoveFromQuarantine(Guid pluginId) {
            _logger.Write(MicrokernelLogs.PluginControllerRemovingFromQuarantine, _descriptor.ShortName, pluginId);
            _pluginsManager.WithPluginInstance(pluginId, new SetToQuarantine(false).Set);
        }

        public void RequestAdditionalTime() {
            _pluginsManager.RequestAdditionalTime(_pluginId);
        }

        /// <summary>
        /// Serializable holder whose Set method is the callback handed to WithPluginInstance,
        /// carrying the quarantine value with it.
        /// </summary>
        [Serializable]
        private class SetToQuarantine {
            private readonly bool _isInQuarantine;

            public SetToQuarantine(bool isInQuarantine) {
                _isInQuarantine = isInQuarantine;
            }

            public void Set(PluginInstance instance) {
                instance.IsInQuarantine = _isInQuarantine;
            }
        }

        /// <summary>
        /// Filters are serializable classes, so the delegates bound to their methods can be
        /// serialized together with the values they hold.
        /// </summary>
        [Serializable]
        private class FilterById {
            private readonly Guid _id;

            public FilterById(Guid id) {
                _id = id;
            }

            public bool Filter(PluginInstance instance) {
                return instance.Id == _id;
            }
        }

        [Serializable]
        private class FilterByShortName {
            private const StringComparison IgnoreCase = StringComparison.InvariantCultureIgnoreCase;
            private readonly string _pluginShortName;
            private readonly string _nodeName;
            private readonly string _logicalName;

            public FilterByShortName(string pluginShortName, string nodeName, string logicalName) {
                _pluginShortName = pluginShortName;
                _nodeName = nodeName;
                _logicalName = logicalName;
            }

            public bool Filter(PluginInstance instance) {
                // The short name must match exactly, including case. Node and logical name are
                // optional: they are ignored when blank and compared without case. Example: filter
                // ("Mail", "node1", null) matches a Mail instance on NODE1 with any service, but
                // not an instance named mail.
                if (instance.Descriptor.ShortName == _pluginShortName) {
                    if (String.IsNullOrWhiteSpace(_nodeName) || String.Equals(instance.Context.NodeName, _nodeName, IgnoreCase)) {
                        return String.IsNullOrWhiteSpace(_logicalName) || String.Equals(instance.Context.ServiceLogicalName, _logicalName, IgnoreCase);
                    }
                }
                return false;
            }
        }
    }
}
