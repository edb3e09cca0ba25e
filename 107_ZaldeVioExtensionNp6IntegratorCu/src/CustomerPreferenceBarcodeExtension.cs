/*
 * Registers a POS integrator extension that, at startup, turns on the customer preference barcode
 * plugin only when the store-wide "enable" setting says so. OnStarting keeps the integrator
 * instance, which every later step reads from. When enabled, the plugin assembly is added to the
 * topology, and a configuration section is built from store-wide parameters and committed. That
 * section is then read back from the configuration manager, filled with the store id, country and
 * language from the store database XML, and written back. Stopping does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Xml.XPath;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.CustomerPreferenceBarcode
{
    [Export(typeof(INp6IntegratorExtension))]
    [RequirePlugin(PluginShortName)]
    public class CustomerPreferenceBarcodeExtension : Np6IntegratorExtensionBase
    {
        /// <summary>
        /// One name serves four purposes: the RequirePlugin name, the configuration group, the log
        /// tag and the base of the assembly name, which becomes
        /// "ZaldeVio.Plugin.CustomerPreferenceBarcode.dll".
        /// </summary>
        private const string PluginShortName = "CustomerPreferenceBarcode";
        private const string PluginAssemblyName = "ZaldeVio.Plugin." + PluginShortName + ".dll";

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IMicrokernel Microkernel { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Set only in OnStarting, and every private helper reads configuration and store XML
        /// through it, so none of them work before start.
        /// </summary>
        private INp6IntegratorPlugin _integrator;

        public CustomerPreferenceBarcodeExtension()
        {
            // Keeps Logger non-null from construction until the container assigns the imported
            // logger.
            Logger = ZaldeVio.Framework.Logging.EmptyLogger.Instance;
        }

        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            // Must be assigned before AddPluginIfEnabled, because that whole call chain
            // dereferences _integrator.
            _integrator = instance;
            AddPluginIfEnabled();
        }

        public override void OnStopping(INp6IntegratorPlugin instance)
        {
            // nothing to do
        }

        private void AddPluginIfEnabled()
        {
            // A missing parameter falls back to "false". Only "true" in any letter case, such as
            // "TRUE", enables the feature; a value like "yes" or "1" leaves it disabled.
            if (!_integrator.GetConfigurationParam("Store.wide", PluginShortName, "enable", "false")
                .Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                Logger.WriteDebug(string.Format("[{0}] feature is disabled.", PluginShortName));
                return;
            }

            Logger.WriteDebug(string.Format("[{0}] feature is enabled.", PluginShortName));
            Logger.WriteDebug(string.Format("Adding plugin [{0}] on topology", PluginShortName));
            Microkernel.AddPluginOnTopology(PluginAssemblyName, null, true, true);

            // The order is required, because SetStoreProfileConfiguration reads back by name the
            // section that LoadPluginConfiguration commits here.
            LoadPluginConfiguration();
            SetStoreProfileConfiguration();
        }

        private void LoadPluginConfiguration()
        {
            var section = _integrator.CreateConfigurationSectionBuilder("CustomerPreferenceBarcodeConfig");
            section.FromConfiguration("Store.wide", PluginShortName, MapPluginParameters);
            section.Commit();
        }

        private static void MapPluginParameters(IConfigurationSectionMapper mapper)
        {
            mapper.MapParameter("baseURL", "BaseUrl");
            mapper.MapParameter("includeOrderContent", "IncludeOrderContent");
        }

        private void SetStoreProfileConfiguration()
        {
            var section = ConfigurationManager.ReadSection("CustomerPreferenceBarcodeConfig");

            // A null section means nothing is filled or written back.
            if (section == null)
            {
                Logger.WriteDebug("Section [CustomerPreferenceBarcodeConfig] not found on Configuration Manager");
                return;
            }

            var parameterList = new List<Parameter>(section.Parameters);
            var storeDbXml = _integrator.StoreDbXml;

            // If the XML element is missing, or the section has no parameter with exactly this
            // case-sensitive name, the loaded value is kept. The same holds for CountryId and
            // Language.
            var storeIdElement = storeDbXml.XPathSelectElement("/StoreDB/StoreProfile/StoreDetails/StoreId");
            if (storeIdElement != null)
            {
                var storeIdParameter = parameterList.Find(x => x.Name == "StoreId");
                if (storeIdParameter != null)
                {
                    storeIdParameter.ValueString = storeIdElement.Value;
                }
            }

            var countryIdElement = storeDbXml.XPathSelectElement("/StoreDB/StoreProfile/Localization/CountryId");
            if (countryIdElement != null)
            {
                var countryIdParameter = parameterList.Find(x => x.Name == "CountryId");
                if (countryIdParameter != null)
                {
                    countryIdParameter.ValueString = countryIdElement.Value;
                }
            }

            var languageElement = storeDbXml.XPathSelectElement("/StoreDB/StoreProfile/Localization/Language");
            if (languageElement != null)
            {
                var languageParameter = parameterList.Find(x => x.Name == "Language");
                if (languageParameter != null)
                {
                    languageParameter.ValueString = languageElement.Value;
                }
            }

            // Reached whenever the section exists, so the section is written back even when none
            // of the three store values were found.
            ConfigurationManager.UpdateSection(section, false, true, true);
        }
    }
}
