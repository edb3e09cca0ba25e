/*
 * Declares a configuration section named CustomerPreferenceBarcodeConfig with five store and
 * barcode settings, each a typed parameter with its own key, description and default.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.CustomerPreferenceBarcode.Configuration
{
    public class Config : ConfigurationSectionHolder
    {
        public Config()
            : base("CustomerPreferenceBarcodeConfig", "Customer Preference Barcode plugin configuration")
        {
        }

        /// <summary>
        /// The string settings here and below default to empty and the store id defaults to 0, so
        /// an unset section yields blank values rather than store-specific ones.
        /// </summary>
        public StringParameter CountryId = new StringParameter("CountryId", "The store country id") { DefaultValue = "" };
        public StringParameter Language = new StringParameter("Language", "The store language") { DefaultValue = "" };
        public IntParameter StoreId = new IntParameter("StoreId", "The store id") { DefaultValue = 0 };
        public StringParameter BaseUrl = new StringParameter("BaseUrl", "Base URL used when generating a Customer Preference barcode") { DefaultValue = "" };
        public BooleanParameter IncludeOrderContent = new BooleanParameter("IncludeOrderContent", "Include the encoded order content in the QR Code if true") { DefaultValue = false };
    }
}
