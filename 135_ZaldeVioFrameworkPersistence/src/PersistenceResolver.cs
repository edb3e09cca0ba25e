/*
 * Builds the persistence object handed to plugins that ask for it. Only requests for the full name
 * of InternalServices.IPersistence get an answer; any other type name returns null. The
 * PluginPersistence is made from the plugin's descriptor and context and wired with the shared
 * logger, a plugin-scoped recovery wrapper and persistence info. Its pre-migration event asks the
 * plugins manager for endless time for that plugin.
 */
using System;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Microkernel.DependencyResolver;
using ZaldeVio.Framework.Microkernel.Persistence;
using ZaldeVio.Framework.Microkernel.Plugins;

namespace ZaldeVio.Framework.Persistence
{
    [Serializable]
    [Export(typeof (IResolver))]
    public class PersistenceResolver : IResolver
    {
        public PersistenceResolver()
        {
            // Ensures Logger is non-null before composition imports a real one.
            Logger = EmptyLogger.Instance;
        }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IRavenRecovery RavenRecovery { get; set; }

        [Import]
        public IPluginsManager PluginsManager { get; set; }

        [Import]
        public IPersistenceInfo PersistenceInfo { get; set; }

        public object TryResolve(Guid pluginId, string typeName, string key = null)
        {
            if (typeName != typeof (InternalServices.IPersistence).FullName)
                return null;

            var pluginInfo = PluginsManager.GetPluginInfo(pluginId);
            var pluginPersistence =
                new PluginPersistence(pluginInfo.Descriptor, pluginInfo.Context)
                {
                    Logger = Logger,
                    PluginId = pluginId,
                    PluginRavenRecovery = new PluginRavenRecovery(pluginId, RavenRecovery),
                    PersistenceInfo = PersistenceInfo
                };
            // Before a migration starts, the plugin is granted endless time, keeping long
            // migrations from running out of their allotted time.
            pluginPersistence.OnBeforeMigration += (sender, args) => PluginsManager.RequestEndlessTime(pluginId);
            return pluginPersistence;
        }
    }
}
