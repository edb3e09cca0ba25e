/*
 * Keeps a registry of plugin host processes keyed by name and exports it to the composition
 * container. The indexer creates a PluginHostProcess the first time a name is requested and
 * returns that same host afterwards. All hosts share the imported services and one startup
 * lifecycle, built on first use, which runs the failover manager's promote-or-demote step after
 * handling remaining plugins. Imports must be set before the indexer is first used.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Common.Wrappers.Process;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.Failover;
using ZaldeVio.Framework.Microkernel.Logging;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    [Export(typeof(IPluginHostProcessesManager))]
    public class PluginHostProcessesManager : IPluginHostProcessesManager
    {
        /// <summary>
        /// Lazy because the imported properties are only set after construction; building the
        /// lifecycle in the constructor would see null imports.
        /// </summary>
        private readonly Lazy<IPluginLifecycle> _lazyPluginLifecycle;
        private IPluginLifecycle PluginLifecycle => _lazyPluginLifecycle.Value;
        private readonly ConcurrentDictionary<string, IPluginHostProcess> _pluginHosts = new ConcurrentDictionary<string, IPluginHostProcess>();

        [Import]
        public ILogger Logger { get; set; }
        [Import]
        public IRemoting Remoting { get; set; }
        [Import]
        public IProcessFactory ProcessFactory { get; set; }
        [Import]
        public IPluginsManager PluginsManager { get; set; }
        [Import]
        public IFailoverManager FailoverManager { get; set; }
        [Import]
        public IMicrokernelLogger MicrokernelLogger { get; set; }
        [Import]
        public IStartupPluginLifecycleBuilderFactory StartupPluginLifecycleBuilderFactory { get; set; }

        /// <summary>
        /// GetOrAdd may call the factory more than once under a race, but only one host is kept; a
        /// discarded host starts no process because its process is lazy.
        /// </summary>
        public IPluginHostProcess this[string name] => PluginHosts.GetOrAdd(name, PluginHostProcessFactory);
        /// <summary>
        /// Includes hosts whose process has not been started yet.
        /// </summary>
        public IEnumerable<IPluginHostProcess> Processes => PluginHosts.Values;

        public PluginHostProcessesManager()
        {
            _lazyPluginLifecycle = new Lazy<IPluginLifecycle>(GetPluginLifecycle);
        }

        private ConcurrentDictionary<string, IPluginHostProcess> PluginHosts => _pluginHosts;

        private IPluginHostProcess PluginHostProcessFactory(string key)
        {
            // The name key is not used; trailing slashes are trimmed from the output folder, so
            // "C:\logs\" becomes the dump path "C:\logs".
            return new PluginHostProcess(MicrokernelLogger.OutputFolder.TrimEnd('/', '\\'), Logger, Remoting, ProcessFactory, PluginsManager, PluginLifecycle);
        }

        private IPluginLifecycle GetPluginLifecycle()
        {
            // Every host receives this same lifecycle, so failover runs after any host's restart.
            return StartupPluginLifecycleBuilderFactory.CreateNew()
                .AfterHandlingRemaining(FailoverManager.PromoteOrDemotePlugins)
                .Build();
        }
    }
}
