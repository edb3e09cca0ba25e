/*
 * Gives the StationMapper plugin its localized text by asking the framework translation service
 * for a fixed set of plugin keys. Translations for service names use a separate key prefix.
 * GetAllStaticKeys sends the whole key list in one lookup and returns a dictionary from key to
 * text. GetServiceNameTranslation builds a key for each name and falls back to the raw name when
 * the lookup gives back only the key. Both methods need the imported I18NService, so they work
 * only after composition has set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.I18N;
using II18N = ZaldeVio.Plugin.StationMapper.Services.II18N;

namespace ZaldeVio.Plugin.StationMapper
{
    /// <summary>
    /// Exported under the plugin's own II18N contract. The alias in the usings separates it from
    /// the framework interface of the same name, which is imported below.
    /// </summary>
    [Export(typeof(II18N))]
    public class I18N : II18N
    {
        /// <summary>
        /// Written out with global:: because the simple name II18N refers to the plugin contract
        /// inside this file.
        /// </summary>
        [Import]
        public global::ZaldeVio.Framework.InternalServices.I18N.II18N I18NService { get; set; }

        /// <summary>
        /// Every entry in I18NKeys begins with this prefix. GetAllStaticKeys filters on it, so any
        /// entry the service returns without the prefix is dropped.
        /// </summary>
        public const string I18NKeyPrefix = "STATIONMAPPER_";

        /// <summary>
        /// Used only for keys built from service names. These keys are not in I18NKeys, so
        /// GetAllStaticKeys never returns them.
        /// </summary>
        public const string I18NServiceKeyPrefix = "STATIONMAPPER_SERVICE_";

        /// <summary>
        /// The fixed set of keys sent in one lookup. A new UI string is returned by
        /// GetAllStaticKeys only if its key is added here and starts with I18NKeyPrefix.
        /// </summary>
        static readonly IEnumerable<string> I18NKeys =
            new []
            {
                "STATIONMAPPER_TITLE",

                "STATIONMAPPER_MENU_HOME",
                "STATIONMAPPER_MENU_MAPPINGS",
                "STATIONMAPPER_MENU_PERIPHERALS",
                "STATIONMAPPER_MENU_ENDPOINT_WIZARD",
                "STATIONMAPPER_MENU_ENDPOINT_MAPPINGS",

                "STATIONMAPPER_HOME_NO_INSTANCES_TITLE",
                "STATIONMAPPER_HOME_NO_INSTANCES_MESSAGE",
                "STATIONMAPPER_HOME_NO_INSTANCES_SUGGESTION",

                "STATIONMAPPER_HOME_SERVICE_SUBTITLE",

                "STATIONMAPPER_HOME_CONFIRMATION_MESSAGE",
                "STATIONMAPPER_HOME_CONFIRMATION_SUGGESTION",
                "STATIONMAPPER_HOME_CONFIRMATION_CANCEL_BUTTON",
                "STATIONMAPPER_HOME_CONFIRMATION_CONFIRM_BUTTON",
                "STATIONMAPPER_HOME_CONFIRMATION_PREVIEW_BUTTON",

                "STATIONMAPPER_MAPPINGS_TITLE",
                "STATIONMAPPER_MAPPINGS_SUBTITLE",

                "STATIONMAPPER_MAPPINGS_EMPTY_MAPPING_LIST",
                "STATIONMAPPER_MAPPINGS_DELETE_ALL",

                "STATIONMAPPER_MAPPINGS_COLUMN_MAPPING",
                "STATIONMAPPER_MAPPINGS_COLUMN_ACTIONS",

                "STATIONMAPPER_MAPPINGS_ADD_MENU_SERVICES_OPTIONS_CAPTION",
                "STATIONMAPPER_MAPPINGS_ADD_MENU_SERVICES_INSTANCES_OPTIONS_CAPTION",

                "STATIONMAPPER_MAPPINGS_DELETE_ALL_CONFIRMATION_TITLE",
                "STATIONMAPPER_MAPPINGS_DELETE_ALL_CONFIRMATION_MESSAGE",
                "STATIONMAPPER_MAPPINGS_DELETE_ALL_CONFIRMATION_CANCEL_BUTTON",
                "STATIONMAPPER_MAPPINGS_DELETE_ALL_CONFIRMATION_CONFIRM_BUTTON",

                "STATIONMAPPER_MAPPINGS_MAC_TITLE",
                "STATIONMAPPER_MAPPINGS_MAC_SUBTITLE",
                "STATIONMAPPER_MAPPINGS_MAC_PATTERN_MESSAGE",

                "STATIONMAPPER_MAPPINGS_IP_TITLE",
                "STATIONMAPPER_MAPPINGS_IP_SUBTITLE",
                "STATIONMAPPER_MAPPINGS_IP_PATTERN_MESSAGE",

                "STATIONMAPPER_MAPPINGS_ALIAS_TITLE",
                "STATIONMAPPER_MAPPINGS_ALIAS_SUBTITLE",
                "STATIONMAPPER_MAPPINGS_ALIAS_PATTERN_MESSAGE",

                "STATIONMAPPER_ENDPOINT_WIZARD_SUBTITLE",

                "STATIONMAPPER_ENDPOINT_WIZARD_CONFIRMATION_MESSAGE",
                "STATIONMAPPER_ENDPOINT_WIZARD_CONFIRMATION_SUGGESTION",
                "STATIONMAPPER_ENDPOINT_WIZARD_CONFIRMATION_CANCEL_BUTTON",
                "STATIONMAPPER_ENDPOINT_WIZARD_CONFIRMATION_CONFIRM_BUTTON",

                "STATIONMAPPER_ENDPOINT_WIZARD_SUCCESS_MESSAGE",
                "STATIONMAPPER_ENDPOINT_WIZARD_SUCCESS_SUGGESTION",
                "STATIONMAPPER_ENDPOINT_WIZARD_SUCCESS_CONFIRM_BUTTON",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_TITLE",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_SUBTITLE",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_EMPTY_MAPPING_LIST",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_DELETE_ALL",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_COLUMN_MAPPING",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_COLUMN_ACTIONS",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_MAC_TITLE",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_MAC_SUBTITLE",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_IP_TITLE",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_IP_SUBTITLE",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_ALIAS_TITLE",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_ALIAS_SUBTITLE",

                "STATIONMAPPER_ENDPOINT_MAPPINGS_ADD_MENU_HARDWARETYPES_OPTIONS_CAPTION",
                "STATIONMAPPER_ENDPOINT_MAPPINGS_ADD_MENU_ENDPOINTS_OPTIONS_CAPTION",

                "STATIONMAPPER_PERIPHERALS_NO_ENDPOINTS_TITLE",
                "STATIONMAPPER_PERIPHERALS_NO_ENDPOINTS_MESSAGE",
                "STATIONMAPPER_PERIPHERALS_NO_ENDPOINTS_SUGGESTION",

                "STATIONMAPPER_PERIPHERALS_SUBTITLE",

                "STATIONMAPPER_PERIPHERALS_COLUMN_PARAMETER",
                "STATIONMAPPER_PERIPHERALS_COLUMN_VALUE",

                "STATIONMAPPER_PERIPHERALS_EMPTY_PARAMETER_LIST",

                "STATIONMAPPER_PERIPHERALS_EDIT_CANCEL_BUTTON",
                "STATIONMAPPER_PERIPHERALS_EDIT_SAVE_BUTTON",
                "STATIONMAPPER_PERIPHERALS_EDIT_ADD_PARAMETER",

                "STATIONMAPPER_PERIPHERALS_EDIT_LOGICALNAME_LABEL",
                "STATIONMAPPER_PERIPHERALS_EDIT_NODENAME_LABEL",
                "STATIONMAPPER_PERIPHERALS_EDIT_DRIVER_LABEL",
                "STATIONMAPPER_PERIPHERALS_EDIT_PARAMETERS",
                "STATIONMAPPER_PERIPHERALS_EDIT_DEFAULT_DRIVER_PLACE_HOLDER",
                "STATIONMAPPER_PERIPHERALS_EDIT_NEW_PARAMETER_NAME_PLACE_HOLDER",
                "STATIONMAPPER_PERIPHERALS_EDIT_NEW_PARAMETER_VALUE_PLACE_HOLDER",
                "STATIONMAPPER_PERIPHERALS_EDIT_DEFAULT_PARAMETER_VALUE_PLACE_HOLDER",

                "STATIONMAPPER_PERIPHERALS_EDIT_SUCCESS_MESSAGE",
                "STATIONMAPPER_PERIPHERALS_EDIT_SUCCESS_CLOSE_BUTTON",
                "STATIONMAPPER_PERIPHERALS_EDIT_ERROR_MESSAGE",
                "STATIONMAPPER_PERIPHERALS_EDIT_ERROR_CLOSE_BUTTON",
                "STATIONMAPPER_PERIPHERALS_EDIT_SAVING_MESSAGE",
                "STATIONMAPPER_PERIPHERALS_EDIT_INVALID_DATA_MESSAGE",
                "STATIONMAPPER_PERIPHERALS_EDIT_INVALID_DATA_CLOSE_BUTTON"
            };

        /// <summary>
        /// Returns a new dictionary on each call. Nothing is cached, so each call queries the
        /// translation service again.
        /// </summary>
        public IDictionary<string, string> GetAllStaticKeys()
        {
            // ToDictionary throws ArgumentException if the lookup yields the same key twice. Keys
            // are compared with the default, case-sensitive string comparer.
            return I18NService.GetTranslation(I18NKeys).Where(it => it.Key.StartsWith(I18NKeyPrefix)).ToDictionary(it => it.Key, it => it.Value);
        }

        public string GetServiceNameTranslation(string serviceName)
        {
            // Builds prefix plus name, then upper-cases the whole key with the current culture.
            // For example, "printer" becomes STATIONMAPPER_SERVICE_PRINTER.
            var serviceNameKey = "{0}{1}".Fmt(I18NServiceKeyPrefix, serviceName).ToUpper();
            var translation = I18NService.GetTranslation(serviceNameKey);
            // If the lookup returns exactly the key, the key is treated as untranslated and the
            // original, un-prefixed, non-upper-cased name is returned. With no translation,
            // "printer" comes back as "printer", not as the key.
            if (translation == serviceNameKey) return serviceName;
            return translation;
        }
    }    
}
