/*
 * Builds application domains for plugin instances, either in the current process or inside a named
 * host process supplied by the imported PluginHostProcessesManager. Both public methods follow the
 * same path: the plugin's descriptor becomes an AppDomainSetup, a display name is derived, and a
 * factory delegate receives the name, null evidence and the setup. PluginHostProcessesManager must
 * be imported before CreateOnAnotherProcess is called.
 */
namespace ZaldeVio.Framework.Microkernel
{
    using System;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Security.Policy;
    using JetBrains.Annotations;
    using ZaldeVio.Framework.Microkernel.Plugins;
    using ZaldeVio.Framework.Microkernel.Processes;

    [Serializable]
    [Export(typeof(IAppDomainWrapperFactory))]
    public class DefaultAppDomainWrapperFactory : IAppDomainWrapperFactory
    {
        #region Properties

        [Import]
        public IPluginHostProcessesManager PluginHostProcessesManager { get; set; }

        #endregion

        #region Public Methods

        public IAppDomainWrapper Create([NotNull] PluginInstance instance)
        {
            return Create(instance, CreateAppDomainInSameProcess);
        }

        public IAppDomainWrapper CreateOnAnotherProcess(string processName, [NotNull] PluginInstance instance)
        {
            return Create(instance, PluginHostProcessesManager[processName].CreateDomain);
        }

        #endregion // Public Methods

        #region Helper Methods

        private static AppDomainSetup GetAppDomainSetup(PluginDescriptor descriptor)
        {
            // Shadow copying is turned on only for live reload, so the plugin's assembly folder is
            // copied and the original files can be replaced while loaded.
            var shouldShadowCopy = descriptor.IsLiveReloadEnabled;
            var assemblyFolder = Path.GetDirectoryName(descriptor.AssemblyLocation);

            var setup = new AppDomainSetup
            {
                PrivateBinPath = descriptor.PrivateFolder,
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ShadowCopyFiles = shouldShadowCopy ? "true" : null,
                LoaderOptimization = LoaderOptimization.MultiDomain,
                ShadowCopyDirectories = shouldShadowCopy ? assemblyFolder : null
            };

            // Configuration is generated from the referenced assemblies and handed over as bytes
            // instead of a config file.
            var configurationXml = ApplicationConfiguration.GetConfiguration(descriptor.ReferencedAssemblies);
            setup.SetConfigurationBytes(configurationXml.ToByteArray());
            return setup;
        }

        private static string GetApplicationDomainFriendlyName(PluginInstance instance)
        {
            string node = instance.Context.NodeName;
            string name = instance.Descriptor.ShortName;

            // With ShortName "Orders" and node "A" this gives "Orders - Node: A"; an empty or
            // whitespace node gives just "Orders".
            if (!string.IsNullOrWhiteSpace(node))
                return $"{name} - Node: {node}";

            return name;
        }

        private static IAppDomainWrapper Create(PluginInstance instance, Func<string, Evidence, AppDomainSetup, IAppDomainWrapper> factory)
        {
            var setup = GetAppDomainSetup(instance.Descriptor);
            var domainName = GetApplicationDomainFriendlyName(instance);
            return factory(domainName, null, setup);
        }

        private static AppDomainWrapper CreateAppDomainInSameProcess(string domainName, Evidence evidence,
            AppDomainSetup setup)
        {
            var appDomain = AppDomain.CreateDomain(domainName, evidence, setup);
            return new AppDomainWrapper(appDomain);
        }

        #endregion // Helper Methods
    }
}
