/*
 * Installs the GalleDor plugin on a topology node and fills its configuration section from an
 * ALRIDEX service's settings and store-wide SmartRouting parameters. OnStart must run first,
 * because every later step reads service data through the stored integrator plugin.
 * StartGalleDorPlugin checks that the plugin is installed and the service exists, then adds the
 * plugin to the node and loads the node's section, falling back to the global section.
 * SetGalleDorConfig writes defaults and then overlays non-blank ALRIDEX values. It also builds the
 * clamshell setup through ClamshellConfigReader, and finally reads that setup back for the platen
 * priority. The section is then saved to the node and the ALRIDEX service is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Helpers;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.MediaDb;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
    /// <summary>
    /// Exported through MEF under IDraviDexConfig, so the imported properties below are only filled
    /// once the container has composed this instance.
    /// </summary>
    [Export(typeof (IDraviDexConfig))]
    public class DraviDexConfig : IDraviDexConfig
    {
        /// <summary>
        /// The DraviDex plugin dll name.
        /// </summary>
        private const string GalleDorPluginDllName = "ZaldeVio.Plugin.GalleDor.dll";

        /// <summary>
        /// The DraviDex config section name.
        /// </summary>
        private const string GalleDorConfigSection = "GalleDorConfig";

        /// <summary>
        ///  Np6IntegratorPlugin reference.
        /// </summary>
        private INp6IntegratorPlugin _instance;

        /// <summary>
        /// Imports Microkernel.
        /// </summary>
        [Import] public IMicrokernel Microkernel { get; set; }

        /// <summary>
        /// Imports Logger.
        /// </summary>
        [Import] public ILogger Logger { get; set; }

        /// <summary>
        /// Imports Configuration Manager.
        /// </summary>
        [Import] public IConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Imports Parameter Extension Class.
        /// </summary>
        [Import] public IParameterExtensionClass ParameterExtension { get; set; }

        /// <summary>
        /// Gets or sets the instance of em media db.
        /// </summary>
        [Import]
        internal IMediaDb MediaDb { get; set; }

        /// <summary>
        /// Imports System Properties.
        /// </summary>
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Stores the integrator plugin instance.
        /// </summary>
        public void OnStart(INp6IntegratorPlugin instance)
        {
            // Must be called before StartGalleDorPlugin, which dereferences this field.
            _instance = instance;
        }

        /// <summary>
        /// Adds the GalleDor plugin on topology and sets its configuration.
        /// </summary>
        public bool StartGalleDorPlugin(string nodeName, string alridexKey)
        {
            // All is true for an empty list, so a system with no installed plugins also takes this
            // branch; the short name is matched ignoring case.
            if (Microkernel.GetInstalledPlugins().AsList().All(p => !p.ShortName.Equals("GalleDor",
                StringComparison.InvariantCultureIgnoreCase)))
            {
                Logger.WriteDebug("[Smart Routing] OnStarting: GalleDor Plugin - '" + nodeName +
                    "'. Plugin not installed");
                // Returning false here leaves the topology and configuration untouched.
                return false;
            }
            // The service id is built as "ALRIDEX" plus the key, and the same id is used later when
            // the service is disabled, so both must stay in step.
            if (_instance.GetServices("ALRIDEX").All(alridex => alridex != "ALRIDEX" + alridexKey))
            {
                // The comparison is exact and case-sensitive; for example, a key of "1" needs a
                // service named exactly "ALRIDEX1", and having no ALRIDEX services at all also
                // ends up here.
                Logger.WriteDebug("[Smart Routing] OnStarting: GalleDor " + "ALRIDEX" + alridexKey +
                    " service was not found on PosData configuration");
                // As with the plugin check, nothing has been changed yet when this returns false.
                return false;
            }

            // The plugin is added to the topology before its section is read, so a node with no
            // GalleDorConfig section still gets the plugin and the method returns true
            // without disabling the ALRIDEX service.
            Microkernel.AddPluginOnTopology(GalleDorPluginDllName, nodeName, true, true);
            // The log line is written only after AddPluginOnTopology returns, so an exception
            // there leaves no "Adding" entry.
            Logger.WriteDebug("[Smart Routing] OnStarting: " + "Adding GalleDor on topology node name: [" +
                nodeName + "]");

            // A section defined for this node wins; the global GalleDorConfig section is used only
            // when the node has none.
            var section = ConfigurationManager.ReadNodeSection(GalleDorConfigSection, nodeName) ??
                ConfigurationManager.ReadSection(GalleDorConfigSection);
            // Returns true because the plugin has already been added above, even though no
            // settings were written.
            if (section == null) return true;

            // The section is fully populated in memory before it is saved below, so a failure
            // inside SetGalleDorConfig leaves the stored node section unchanged.
            SetGalleDorConfig(alridexKey, section);
            // Registers the data folder as a media repository each time a configured node is
            // started.
            SetPosDataSource();

            // Saves the edited section under this node name, which may copy the global section
            // onto the node when the node had none of its own.
            ConfigurationManager.UpdateNodeSection(section, nodeName, false, true, true);
            // The original ALRIDEX service is disabled only after its settings have been copied,
            // because it is the source that SetGalleDorConfig reads from.
            _instance.DisableService("ALRIDEX" + alridexKey);

            // Reached only after the section was saved and the ALRIDEX service disabled.
            return true;
        }

        /// <summary>
        /// Sets the GalleDor Configuration.
        /// </summary>
        /// <param name="serviceIdentifier">
        /// Identifier of the ALRIDEX service that contains GalleDor Configurations.
        /// </param>
        /// <param name="section">GalleDor configuration section.</param>
        private void SetGalleDorConfig(string serviceIdentifier, Section section)
        {
            // Store-wide settings are read before the null check, so they are fetched even when
            // the ALRIDEX service has no GalleDor section.
            var parameters = _instance.GetServiceSectionParameters(
                "ALRIDEX" + serviceIdentifier, "GalleDor");
            // Convert.ToBoolean accepts only "true" or "false", ignoring case and surrounding
            // spaces, so any other text stored here throws a FormatException.
            bool segmentationEnabled = Convert.ToBoolean(_instance.GetConfigurationParam("Store.wide", "SmartRouting",
                "segmentationEnabled", "false"));
            // Passed through as text; the switch below has no ALRIDEX key for it, so only the
            // store-wide value ever reaches EnableGalleDorOperatingControl.
            string enableGalleDorOperatingControl =
                _instance.GetConfigurationParam("Store.wide", "SmartRouting",
                    "enableGalleDorOperatingControl", "false");
            // Used both to rebuild the CookingMethods subsection and to feed the CLAMSHELL reader
            // below.
            string clamshellProteinCookingMethod = _instance.GetConfigurationParam("Store.wide", "SmartRouting",
                "clamshellProteinCookingMethod", string.Empty);

            // Without a GalleDor section in the ALRIDEX service, the section keeps its existing
            // values and none of the defaults below are applied.
            if (parameters == null) return;

            // Set the defaults parameters.
            ParameterExtension.SetParameter(section.Parameters, "GrillCellRows", 3.ToString());
            // Defaults are written first and then overwritten by any non-blank ALRIDEX parameter in
            // the loop below, so a blank value in ALRIDEX keeps the default.
            ParameterExtension.SetParameter(section.Parameters, "GrillCellCols", 3.ToString());
            // The default sequence comes from a shared helper constant, and an ALRIDEX
            // cellPositioningOrder replaces it.
            ParameterExtension.SetParameter(section.Parameters, "GrillCellSequence", DraviDexHelper.GalleDorCellSequenceDefaultValue);
            ParameterExtension.SetParameter(section.Parameters, "ProteinPlacementPosition", "FIRST");
            ParameterExtension.SetParameter(section.Parameters, "ManualMode", "true");
            ParameterExtension.SetParameter(section.Parameters, "ProteinOperationMode", "ORDER_PANE");
            // Zero is the default for all three timing values; a non-blank ALRIDEX value replaces
            // each one separately.
            ParameterExtension.SetParameter(section.Parameters, "TimeToWarningStateAlert", 0.ToString());
            ParameterExtension.SetParameter(section.Parameters, "TimeToAlarmStateAlert", 0.ToString());
            ParameterExtension.SetParameter(section.Parameters, "TimeToBeepBeforeAlert", 0.ToString());
            ParameterExtension.SetParameter(section.Parameters, "BeepBeforeAlert", string.Empty);
            ParameterExtension.SetParameter(section.Parameters, "BeepOnNewOrder", string.Empty);
            // EnableAlarmCellBackColor has no matching ALRIDEX key in the switch, so it always
            // stays blank.
            ParameterExtension.SetParameter(section.Parameters, "EnableAlarmCellBackColor", string.Empty);
            ParameterExtension.SetParameter(section.Parameters, "BeepOnNewOrderFile", string.Empty);
            ParameterExtension.SetParameter(section.Parameters, "EnableClamshellMode", "false");
            ParameterExtension.SetParameter(section.Parameters, "AutoRemoveOnClamshellMode", "false");
            ParameterExtension.SetParameter(section.Parameters, "UseRecallerId", "HOT");
            ParameterExtension.SetParameter(section.Parameters, "AcceptGlobalServe", "false");
            ParameterExtension.SetParameter(section.Parameters, "EnableGalleDorOperatingControl",
                enableGalleDorOperatingControl);
            // The platen grid defaults to 3 columns by 1 row; the clamshell.columns and
            // clamshell.rows keys replace these only after parsing.
            ParameterExtension.SetParameter(section.Parameters, "GrillPlatenCols", 3.ToString());
            ParameterExtension.SetParameter(section.Parameters, "GrillPlatenRows", 1.ToString());
            // This default never survives a successful run, because PlatenPriority is written
            // again from the clamshell configuration after the loop.
            ParameterExtension.SetParameter(section.Parameters, "PlatenPriority", "1,2,3");
            ParameterExtension.SetParameter(section.Parameters, "PlatenSelectionOrder", DraviDexHelper.GalleDorPlatenSelectionOrderDefaultValue);
            ParameterExtension.SetParameter(section.Parameters, "EnableDelaySingleProtein", "false");
            ParameterExtension.SetParameter(section.Parameters, "DelaySingleProteinTime", 10.ToString());
            ParameterExtension.SetParameter(section.Parameters, "MaxNumberOfOrdersToSkip", 5.ToString());


            // Only the first subsection named exactly "CookingMethods" is rebuilt; without one, no
            // cooking methods are written.
            var cookingMethodsSection =
                section.ListSubSections.FirstOrDefault(p => p.Name == "CookingMethods");
            if (cookingMethodsSection != null)
            {
                // Clearing first makes repeated runs replace the entries instead of appending
                // duplicates.
                cookingMethodsSection.Elements.Clear();
                // Each parsed pair becomes one element, with its key as ProteinType and its value
                // as CookingMethod.
                foreach (var method in SmartRoutingConfig.CookingMethodParser(clamshellProteinCookingMethod))
                {
                    var cookingMethod = cookingMethodsSection.Add();
                    ParameterExtension.SetParameter(cookingMethod.Parameters,
                        "ProteinType", method.Key);
                    ParameterExtension.SetParameter(cookingMethod.Parameters,
                        "CookingMethod", method.Value);
                }
            }

            // Together with the proteinOperationMode case below, exactly one clamshell path runs
            // per call: this one when the key is missing or blank, since the loop skips blank
            // values, otherwise the switch case.
            string proteinOperationMode;
            if (!parameters.TryGetValue("proteinOperationMode", out proteinOperationMode) ||
                string.IsNullOrWhiteSpace(proteinOperationMode))
            {
                // Create clamshell config in Legacy mode
                CreateClamshellLegacyMode(serviceIdentifier, parameters, segmentationEnabled);
            }

            // Change the default parameters.
            foreach (var param in parameters.Where(p => !string.IsNullOrWhiteSpace(p.Value)))
            {
                // String switch cases compare ordinally and case-sensitively, and keys with no
                // case are ignored.
                switch (param.Key)
                {
                    case "rows":
                        ParameterExtension.SetParameter(section.Parameters, "GrillCellRows", param.Value);
                        break;
                    case "columns":
                        ParameterExtension.SetParameter(section.Parameters, "GrillCellCols", param.Value);
                        break;
                    case "cellPositioningOrder":
                        ParameterExtension.SetParameter(section.Parameters, "GrillCellSequence", param.Value);
                        break;
                    case "proteinPlacementPosition":
                        ParameterExtension.SetParameter(section.Parameters, "ProteinPlacementPosition", param.Value);
                        break;
                    case "proteinOperationMode":
                        // ManualMode is "True" unless the mode is AUTOMATIC or CLAMSHELL, ignoring
                        // case; for example, "ORDER_PANE" gives "True" and "clamshell" gives
                        // "False". bool.ToString capitalises the result, unlike the lower-case
                        // "true" default.
                        ParameterExtension.SetParameter(section.Parameters, "ManualMode",
                            (!param.Value.Equals("AUTOMATIC", StringComparison.InvariantCultureIgnoreCase) &&
                                !param.Value.Equals("CLAMSHELL", StringComparison.InvariantCultureIgnoreCase)).ToString());
                        // The mode is stored exactly as given, so its letter case is kept.
                        ParameterExtension.SetParameter(section.Parameters, "ProteinOperationMode", param.Value);

                        if (param.Value.Equals("CLAMSHELL", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Only the CLAMSHELL mode reads the full clamshell settings; every
                            // other non-blank mode gets the legacy layout derived from rows,
                            // columns and segments.
                            ClamshellConfigReader.ReadClamshellConfiguration(Logger, ParameterExtension, parameters,
                                serviceIdentifier, clamshellProteinCookingMethod, segmentationEnabled);
                        }
                        else
                        {
                            // Create clamshell config in Legacy mode
                            CreateClamshellLegacyMode(serviceIdentifier, parameters, segmentationEnabled);
                        }
                        break;
                    case "timeToWarningStateAlert":
                        ParameterExtension.SetParameter(section.Parameters, "TimeToWarningStateAlert", param.Value);
                        break;
                    case "timeToAlarmStateAlert":
                        ParameterExtension.SetParameter(section.Parameters, "TimeToAlarmStateAlert", param.Value);
                        break;
                    case "timeToBeepBeforeAlert":
                        ParameterExtension.SetParameter(section.Parameters, "TimeToBeepBeforeAlert", param.Value);
                        break;
                    case "beepBeforeAlert":
                        ParameterExtension.SetParameter(section.Parameters, "BeepBeforeAlert", param.Value);
                        break;
                    // ManualRoutingMode has no default above, so it is written only when the
                    // ALRIDEX service supplies it; EnableCellBackColorOnFirstOrder,
                    // LanrarelRequireAckBackColor and the platen highlight keys behave the same
                    // way.
                    case "manualRoutingMode":
                        ParameterExtension.SetParameter(section.Parameters, "ManualRoutingMode", param.Value);
                        break;
                    case "beepOnNewOrder":
                        ParameterExtension.SetParameter(section.Parameters, "BeepOnNewOrder", param.Value);
                        break;
                    case "enableCellBackColorOnFirstOrder":
                        ParameterExtension.SetParameter(section.Parameters, "EnableCellBackColorOnFirstOrder",
                            param.Value);
                        break;
                    case "beepOnNewOrderFile":
                        ParameterExtension.SetParameter(section.Parameters, "BeepOnNewOrderFile", param.Value);
                        break;
                    case "useRecallerId":
                        ParameterExtension.SetParameter(section.Parameters, "UseRecallerId", param.Value);
                        break;
                    case "acceptGlobalServe":
                        ParameterExtension.SetParameter(section.Parameters, "AcceptGlobalServe", param.Value);
                        break;
                    // Unlike most keys, the value is parsed by the grid helper with its flag set
                    // to true and stored as the parsed number's text, not copied verbatim.
                    case "clamshell.columns":
                        ParameterExtension.SetParameter(section.Parameters, "GrillPlatenCols",
                            DraviDexHelper.ParseGrillMonitorColumns(
                                param.Value, true).ToString());
                        break;
                    case "clamshell.rows":
                        ParameterExtension.SetParameter(section.Parameters, "GrillPlatenRows",
                            DraviDexHelper.ParseGrillMonitorRows(
                                param.Value, true).ToString());
                        break;
                    case "clamshell.platenSelectionOrder":
                        ParameterExtension.SetParameter(section.Parameters, "PlatenSelectionOrder", param.Value);
                        break;
                    case "clamshell.enableDelaySingleProtein":
                        ParameterExtension.SetParameter(section.Parameters, "EnableDelaySingleProtein", param.Value);
                        break;
                    case "clamshell.delaySingleProteinTime":
                        ParameterExtension.SetParameter(section.Parameters, "DelaySingleProteinTime", param.Value);
                        break;
                    case "clamshell.maxNumberOfOrdersToSkip":
                        ParameterExtension.SetParameter(section.Parameters, "MaxNumberOfOrdersToSkip", param.Value);
                        break;
                    case "lanrarelRequireAckBackColor":
                        ParameterExtension.SetParameter(section.Parameters, "LanrarelRequireAckBackColor", param.Value);
                        break;
                    case "enablePlatenHighlight":
                        ParameterExtension.SetParameter(section.Parameters, "EnablePlatenHighlight", param.Value);
                        break;
                    case "timeBeforePlatenHighlight":
                        ParameterExtension.SetParameter(section.Parameters, "TimeBeforePlatenHighlight", param.Value);
                        break;
                    case "platenHighlightColor":
                        ParameterExtension.SetParameter(section.Parameters, "PlatenHighlightColor", param.Value);
                        break;
                    case "platenMisconfigurationColor":
                        ParameterExtension.SetParameter(section.Parameters, "PlatenMisconfigurationColor", param.Value);
                        break;
                    // The ALRIDEX "auto stop" keys feed the plugin's AutoServe parameters.
                    case "enableAutoStop":
                        ParameterExtension.SetParameter(section.Parameters, "EnableAutoServe", param.Value);
                        break;
                    case "autoStopDelayTime":
                        ParameterExtension.SetParameter(section.Parameters, "AutoServeDelayTime", param.Value);
                        break;
                }
            }

            // This is set after the loop so that no ALRIDEX parameter can change it.
            ParameterExtension.SetParameter(section.Parameters, "SegmentationEnabled", segmentationEnabled.ToString());
            // Read back after one of the two clamshell paths above has run for this same
            // identifier, and it replaces the "1,2,3" default unconditionally.
            ParameterExtension.SetParameter(section.Parameters, "PlatenPriority",
                ClamshellConfigReader.GetClamshellConfig(serviceIdentifier).PlatenPriority);

            var localizationSection = _instance.GetServiceSectionParameters(
                "ALRIDEX" + serviceIdentifier, "Localization");

            string country;
            string language;

            // A missing key leaves the variable null, which the blank checks below treat the same
            // as an empty value.
            localizationSection.TryGetValue("language", out language);
            localizationSection.TryGetValue("countryId", out country);
            if (!string.IsNullOrWhiteSpace(language))
            {
                // Non-blank parts are joined with an underscore; for example, "en" and "US" give
                // "en_US", and "en" with no country gives "en". A country without a language
                // writes nothing.
                ParameterExtension.SetParameter(section.Parameters, "Language",
                    string.Join("_",
                        new[] { language, country }.Where(
                            p => !string.IsNullOrWhiteSpace(p))));
            }

            string useRecallerIdValue;
            // When the ALRIDEXRedesign UserInterface useRecallerId is not blank, it takes precedence
            // over both the default and the GalleDor value.
            var parametersValue = _instance.GetConfigurationSectionParametersFromService("ALRIDEX" + serviceIdentifier,
                "ALRIDEXRedesign", "UserInterface");
            // This second source for useRecallerId runs after the loop, so it overrides the value
            // from the GalleDor parameters.
            parametersValue.TryGetValue("useRecallerId", out useRecallerIdValue);
            if (!string.IsNullOrWhiteSpace(useRecallerIdValue))
            {
                ParameterExtension.SetParameter(section.Parameters, "UseRecallerId", useRecallerIdValue);
            }

            //Set automation config
            SetAutomationConfig(section);

            string productNameType;
            // A key that is present but blank is still written as it is; only a missing key falls
            // back to "0".
            if (
                !_instance.GetConfigurationSectionParametersFromService("ALRIDEX" + serviceIdentifier,
                    "ALRIDEXRedesign", "UserInterface").TryGetValue(
                        "productNameType", out productNameType))
            {
                // When the ALRIDEX has no productNameType, "0" is written.
                productNameType = "0";
            }
            // Written last, after the automation flag, from the same UserInterface parameters that
            // supplied useRecallerId.
            ParameterExtension.SetParameter(section.Parameters, "ProductNameType", productNameType);
        }

        /// <summary>
        /// Create clamshell config in Legacy mode
        /// </summary>
        private void CreateClamshellLegacyMode(string serviceIdentifier, Dictionary<string, string> parameters,
            bool segmentationEnabled)
        {
            // Missing keys reach the parser through GetOrNull; the flag is false here, while the
            // clamshell.* keys in the loop pass true.
            string rows = DraviDexHelper.ParseGrillMonitorRows(parameters.GetOrNull("rows"), false).ToString();
            string columns = DraviDexHelper.ParseGrillMonitorColumns(parameters.GetOrNull("columns"), false).ToString();
            string segments = parameters.GetOrNull("segments");
            // The parsed grid size is turned back into integers so that the cell order can be
            // computed for columns by rows.
            int[] cellPositioningOrder = DraviDexHelper.GetGrillCellSequence(parameters.GetOrNull(
                "cellPositioningOrder"), int.Parse(columns), int.Parse(rows));
            // The cell order is passed as comma-separated text; for example, an array of 1, 2 and
            // 3 becomes "1,2,3".
            ClamshellConfigReader.GenerateClamshellInLegacyMode(Logger, serviceIdentifier, rows, columns, segments,
                segmentationEnabled, string.Join(",", cellPositioningOrder));
        }

        /// <summary>
        /// Sets the PosDataSource for mediadb.
        /// </summary>
        private void SetPosDataSource()
        {
            // Set PosDataSource
            string posData = SystemProperties.Get(DefaultSystemProperties.DataFolder, null);
            // The data folder path is registered as a repository with an empty second argument;
            // its value comes straight from the system properties, with null as the fallback.
            MediaDb.AddMediaRepository(posData, string.Empty);
        }

        /// <summary>
        /// Stores automationALRIDEX under AutomationEnabled, with "false" when it is not configured.
        /// </summary>
        public void SetAutomationConfig(Section section)
        {
            //Get Smart Routing automation configuration
            var automationALRIDEX = this._instance.GetConfigurationParam(
                "ALRIDEXRedesign",
                "UserInterface",
                "automationALRIDEX",
                "false");

            // The value is copied as text, so whatever is stored under automationALRIDEX,
            // including letter case, reaches AutomationEnabled unchanged.
            ParameterExtension.SetParameter(section.Parameters, "AutomationEnabled", automationALRIDEX);
        }
    }
}
