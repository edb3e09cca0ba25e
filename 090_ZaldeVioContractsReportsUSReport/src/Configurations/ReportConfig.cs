/*
 * Declares the "Report" section with three boolean switches. Each switch gets the same default and
 * initial value, so its value matches the default until something changes it.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    public class ReportConfig : ConfigurationSectionHolder
    {
        public readonly BooleanParameter DTDualPoint;
        public readonly BooleanParameter PLBarCode;
        public readonly BooleanParameter SalesReceiptSEQFormat;

        public ReportConfig()
            : base("Report", "")
        {
            DTDualPoint = new BooleanParameter("DTDualPoint", "Force large order number in DT.")
            {
                DefaultValue = false,
                Value = false
            };

            // PLBarCode is the only one of the three switches that starts enabled.
            PLBarCode = new BooleanParameter("PLBarCode", "Decides if barcode should be printed.")
            {
                DefaultValue = true,
                Value = true
            };
            
            SalesReceiptSEQFormat = new BooleanParameter("SalesReceiptSEQFormat", "Decides if subtotal should be printed after each tax in tax chain.")
            {
                DefaultValue = false,
                Value = false
            };
        }
    }
}
