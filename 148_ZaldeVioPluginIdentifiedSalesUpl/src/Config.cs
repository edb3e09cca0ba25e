/*
 * Declares the IdentifiedSalesUploader configuration section with three readonly parameters, the
 * interval between upload attempts and two on/off flags, all created once in the constructor.
 */
#region

using System;
using ZaldeVio.Framework.Configuration;

#endregion

namespace ZaldeVio.Plugin.IdentifiedSalesUploader {
    public class Config : ConfigurationSectionHolder {
        public readonly TimeSpanParameter UploadInterval;
        public readonly BooleanParameter EnableUploader;
        public readonly BooleanParameter EnableDetailedSaleItems;

        public Config() : base("IdentifiedSalesUploader", "Identified Sales Uploader configurations") {
            // Defaults to ten minutes, with zero as the lower bound, so negative spans fall below
            // the allowed range.
            UploadInterval = new TimeSpanParameter(
                "UploadInterval",
                "Defines the time interval in which the valleRo communication attempts will occur") {
                    DefaultValue = TimeSpan.FromMinutes(10),
                    MinValue = TimeSpan.Zero
                };

            // Defaults to false, as does the detailed sale items flag below.
            EnableUploader = new BooleanParameter("EnableUploader",
                "Defines whether the information transmission to the valleRo system is enabled or disabled") {
                    DefaultValue = false
                };

            EnableDetailedSaleItems = new BooleanParameter("EnableDetailedSaleItems",
                "Enables detailed sale items in Identified Sales upload") {
                    DefaultValue = false
                };
        }
    }
}
