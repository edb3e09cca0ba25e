/*
 * Hands out a new startup lifecycle builder bound to the imported plugins manager; each call
 * starts with no registered actions.
 */
using System.ComponentModel.Composition;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Export(typeof(IStartupPluginLifecycleBuilderFactory))]
    public class StartupPluginLifecycleBuilderFactory : IStartupPluginLifecycleBuilderFactory {

        [Import]
        public IPluginsManager PluginsManager { get; set; }

        public IStartupPluginLifecycleBuilder CreateNew() {
            return new StartupPluginLifecycle(PluginsManager);
        }
    }
}
