/*
 * Reports monitoring snapshots for loaded plugins and exposes itself through the resolver as
 * IPluginMonitor. When memory figures are requested, it first forces garbage collection, so
 * survived memory sizes are measured after a collection. For all plugins it collects in this
 * process and in every plugin host process; for a single plugin it collects only where that plugin
 * runs. It lives for the whole process as a remote object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Processes;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Export(typeof(IResolverProvider))]
    public class PluginMonitor : MarshalByRefObject, IPluginMonitor, IResolverProvider {
        [Import]
        public IPluginsManager PluginsManager { get; set; }

        [Import]
        public IPluginHostProcessesManager PluginHostProcessesManager { get; set; }

        public IEnumerable<PluginMonitorInfo> PluginsLoaded(bool getMemory) {
            // We don't do "GC.Collect()" because it leads to the long running plugins being unloaded at the first query!
            // We need the monitoring to know which plugins are busy with a job and should not be unloaded.
            // Thus we must get the total memory size without triggering a garbage collection.
            if (getMemory) {
                // OK, PluginsLoaded is being queried to collect the memory of all Plugins.
                GC.Collect();
                // Plugins may run in separate host processes, so each of those is asked to collect
                // as well.
                PluginHostProcessesManager.Processes.Each(x => x.CollectGarbage());
            }
            // The list is built immediately, so callers get a snapshot rather than a live query.
            return PluginsManager.PluginInstances.Select(GetMonitorInfo).ToList();
        }

        public PluginMonitorInfo GetPluginMonitorInfo(Guid pluginId, bool getMemory) {
            // We don't do "GC.Collect()" because it leads to the long running plugins being unloaded at the first query!
            // We need the monitoring to know which plugins are busy with a job and should not be unloaded.
            // Thus we must get the total memory size without triggering a garbage collection.
            if (getMemory) {
                // The first host process that lists this id is the one asked to collect; if none
                // does, collection runs in this process instead.
                IPluginHostProcess process = PluginHostProcessesManager.Processes
                                                                       .FirstOrDefault(a => a.PluginInstances.Any(i => i.Id == pluginId));
                if (process == null) {
                    GC.Collect();
                } else {
                    process.CollectGarbage();
                }
            }
            return PluginsManager.GetPlugin(pluginId).ToMonitorInfo();
        }

        public override object InitializeLifetimeService() {
            // This object will live forever
            return null;
        }

        public T Resolve<T>(Guid pluginId, string key = null) where T : class {
            // Answers only requests for IPluginMonitor, with this same object, whatever the plugin
            // id or key; any other type yields null.
            return typeof(T) == typeof(IPluginMonitor) ? (T)(object)this : null;
        }

        private static PluginMonitorInfo GetMonitorInfo(PluginInstance instance) {
            return instance.ToMonitorInfo();
        }
    }
}
