/*
 * Declares the plugin's configuration section and checks it before use. The constructor registers
 * each setting as a typed parameter under the section name "ECommerceAdobeAnalytics". IsValid then
 * inspects the loaded values and logs every problem it finds. IsServerMode and the two
 * custom-metrics strings are not checked by IsValid; the custom-metrics strings are parsed by
 * CustomMetricsService.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ECommerceAdobeAnalytics
{
    public class Config : ConfigurationSectionHolder
    {
        public readonly BooleanParameter isEnabled;
        public readonly StringParameter urlAdobe;
        public readonly StringParameter reportSuiteId;
        public readonly StringParameter currencyCode;
        public readonly StringParameter CountryId;
        public readonly StringParameter StoreId;
        public readonly BooleanParameter IsServerMode;
        /// <summary>
        /// Both custom-metrics strings use the form key=value&amp;key=value, as parsed by
        /// CustomMetricsService.
        /// </summary>
        public readonly StringParameter customMetricsEvents;
        public readonly StringParameter customMetricsFields;



        public Config()
            : base("ECommerceAdobeAnalytics", "ECommerce Adobe Analytics Configuration Section")
        {
            isEnabled = new BooleanParameter("isEnabled", "The Adobe analytics Enabled");
            urlAdobe = new StringParameter("urlAdobe", "The Adobe analytics request url");
            reportSuiteId = new StringParameter("reportSuiteId", "The reportSuiteId");
            currencyCode = new StringParameter("currencyCode", "The currencyCode");
            CountryId = new StringParameter("CountryId", "The CountryId");
            StoreId = new StringParameter("StoreId", "The StoreId");
            // Defaults to true when the setting is absent.
            IsServerMode = new BooleanParameter("IsServerMode", "Runs in Waystation node") { DefaultValue = true } ;
            customMetricsEvents = new StringParameter("customMetricsEvents", "Configuration of custom metrics Events");
            customMetricsFields = new StringParameter("customMetricsFields", "Configuration of custom metrics Fields");
        }

        /// <summary>
        /// Returns true only when the section is enabled and all five mandatory strings (urlAdobe,
        /// reportSuiteId, currencyCode, CountryId, StoreId) are non-blank. The checks do not stop
        /// at the first failure, so one call logs every missing value. A disabled section counts as
        /// invalid and is logged with ConfigMissingMandatory.
        /// </summary>
        public bool IsValid(ILogger Logger)
        {
            bool isValid = true;
            // A null parameter is treated the same as an unset or false value.
            if (isEnabled == null || !isEnabled.Value)
            {
                Logger.Write(LogMessageId.ConfigMissingMandatory ,"ECommerceAdobeAnalytics is desabled");
                isValid = false;
            }

            if (urlAdobe == null || string.IsNullOrWhiteSpace(urlAdobe.Value))
            {
                Logger.Write(LogMessageId.MissingConfigurationVariable, "urlAdobe");
                isValid = false;
            }

            if (reportSuiteId == null || string.IsNullOrWhiteSpace(reportSuiteId.Value))
            {
                Logger.Write(LogMessageId.MissingConfigurationVariable, "reportSuiteId");
                isValid = false;
            }

            if (currencyCode == null || string.IsNullOrWhiteSpace(currencyCode.Value))
            {
                Logger.Write(LogMessageId.MissingConfigurationVariable, "currencyCode");
                isValid = false;
            }

            if (CountryId == null || string.IsNullOrWhiteSpace(CountryId.Value))
            {
                Logger.Write(LogMessageId.MissingConfigurationVariable, "CountryId");
                isValid = false;
            }
            if (StoreId == null || string.IsNullOrWhiteSpace(StoreId.Value))
            {
                Logger.Write(LogMessageId.MissingConfigurationVariable, "StoreId");
                isValid = false;
            }
            return isValid;
        }
    }
}
