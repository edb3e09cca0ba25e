/*
 * Exported through MEF as the way to obtain section builders with the configuration manager,
 * logger and NP6 plugin already attached, all taken from its own imports.
 */
#region Usings

using System.ComponentModel.Composition;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

#endregion

namespace ZaldeVio.Plugin.Np6Integrator.ConfigurationBuilder
{
    [Export(typeof(IConfigurationSectionBuilderFactory))]
    public class ConfigurationSectionBuilderFactory: IConfigurationSectionBuilderFactory
    {
        [Import] 
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import] 
        public ILogger Logger { get; set; }

        [Import] 
        public INp6IntegratorPlugin Np6Integrator { get; set; }

        /// <summary>
        /// The imports are read at call time, so a builder created before composition fills them
        /// gets null services. A null section yields a builder whose Commit does nothing.
        /// </summary>
        public ConfigurationSectionBuilder CreateNew(Section section, string nodeName = null)
        {
            return new ConfigurationSectionBuilder(section, nodeName){ConfigurationManager = ConfigurationManager, Logger = Logger, Np6Integrator = Np6Integrator};
        }   
    }
}
