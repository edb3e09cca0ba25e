/*
 * Copies date, time, number and currency formatting settings from the store database's
 * Localization element into the localization service at start-up. OnStarting finds that element
 * once and then calls Set for each setting. Set reads one child element, converts its text to the
 * target type with the invariant culture, and passes the result to a setter lambda. A missing
 * element or an unconvertible value is logged and skipped, so the remaining settings are still
 * applied.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Xml.Linq;
using System.Xml.XPath;
using ZaldeVio.Framework.InternalServices.L10N;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Class that represents a contract to integrate the Localization feature.
    /// </summary>
    [Export(typeof(INp6IntegratorExtension))]
    public class LocalizationIntegratorExtension : Np6IntegratorExtensionBase
    {
        [Import]
        internal ILocalizationService Localization = null;

        /// <summary>
        /// Starts as an EmptyLogger so a logger exists before MEF composition assigns the import.
        /// </summary>
        [Import]
        internal ILogger Log = new EmptyLogger();

        /// <summary>
        /// Absolute XPath evaluated against the store database document.
        /// </summary>
        const string StoreDbLocalizationPath = "/StoreDB/StoreProfile/Localization";
        const string DateFormatTag = "DateFormat";
        const string TimeFormatTag = "TimeFormat";
        const string DecimalSeparatorTag = "DecimalSeparator";
        const string ThousandSeparatorTag = "ThousandSeparator";
        const string CurrencyNameTag = "CurrencyName";
        const string CurrencySymbolTag = "CurrencySymbol";
        const string CurrencyDecimalsTag = "CurrencyDecimals";
        const string CurrencyPositiveFormat = "CurrencyPositiveFormat";
        const string CurrencyNegativeFormat = "CurrencyNegativeFormat";

        /// <summary>
        /// Called when the extension is starting. Implement it to define init operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStarting(INp6IntegratorPlugin instance)
        {
            var configNode = instance.StoreDbXml.XPathSelectElement(LocalizationIntegratorExtension.StoreDbLocalizationPath);
            if (configNode == null)
            {
                this.Log.Write(Logs.MissingLocalizationConfig, LocalizationIntegratorExtension.StoreDbLocalizationPath);
                // Without the Localization element, no service property is set.
                return;
            }

            Set<string>(configNode, LocalizationIntegratorExtension.DateFormatTag, c => this.Localization.DateFormat = c);
            Set<string>(configNode, LocalizationIntegratorExtension.TimeFormatTag, c => this.Localization.TimeFormat = c);
            Set<string>(configNode, LocalizationIntegratorExtension.DecimalSeparatorTag, c => this.Localization.DecimalSeparator = c);
            // The literal value BLANK stands for a single space used as the thousand separator.
            Set<string>(configNode, LocalizationIntegratorExtension.ThousandSeparatorTag, c => this.Localization.ThousandSeparator = c == "BLANK" ? " " : c);
            Set<string>(configNode, LocalizationIntegratorExtension.CurrencyNameTag, c => this.Localization.CurrencyName = c);
            Set<string>(configNode, LocalizationIntegratorExtension.CurrencySymbolTag, c => this.Localization.CurrencySymbol = c);
            // The only integer setting; for example, the text "2" becomes 2 currency decimals.
            Set<int>(configNode, LocalizationIntegratorExtension.CurrencyDecimalsTag, c => this.Localization.CurrencyDecimals = c);
            Set<string>(configNode, LocalizationIntegratorExtension.CurrencyPositiveFormat, c => this.Localization.CurrencyPositiveFormat = c);
            Set<string>(configNode, LocalizationIntegratorExtension.CurrencyNegativeFormat, c => this.Localization.CurrencyNegativeFormat = c);
        }

        /// <summary>
        /// Called when the extension is exiting. Implement it to define shutdown operations.
        /// </summary>
        /// <param name="instance">The instance (of the caller).</param>
        public override void OnStopping(INp6IntegratorPlugin instance)
        {
        }

        /// <summary>
        /// Reads one child element of the Localization node, converts it to T and hands the result
        /// to the setter; the setter is not called when the element is missing or the conversion
        /// fails.
        /// </summary>
        void Set<T>(XElement localizationNode, string elementTag, Action<T> action)
        {
            var node = localizationNode.Element(elementTag);
            if (node == null)
            {
                this.Log.Write(Logs.MissingLocalizationElement, elementTag);
                return;
            }

            try
            {
                // The invariant culture keeps conversion independent of the machine's regional
                // settings. For string targets the text passes through unchanged. For int, text
                // such as "two" throws FormatException, which is logged below; other exceptions,
                // such as an overflow, are not caught here.
                var value = (T)Convert.ChangeType(node.Value, typeof(T), CultureInfo.InvariantCulture);
                action.Invoke(value);
            }
            catch (FormatException)
            {
                this.Log.Write(Logs.InvalidLocalizationElementValue, elementTag, typeof(T));
            }
        }
    }
}
