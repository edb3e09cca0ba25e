/*
 * Declares one "ReportsNode" section: a node name that serves as its lookup key, a currency, two
 * integer targets, a print-slip setting, a donation product code, and nested value-meal display
 * and report subsections. GetNodeConfig in the extensions file picks a node out of a list by
 * comparing NodeName without regard to case. Every parameter except NodeName gets matching default
 * and initial values.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    public class ReportsNodeConfig : ConfigurationSectionHolder
    {
        public readonly StringParameter NodeName;      
        public readonly StringParameter SelectedCurrency;        
        public readonly IntParameter ServicTarget;
        public readonly IntParameter OEPETarget;
        public readonly StringParameter PrintSlip;
        public readonly IntParameter DonationProductCode;
        public readonly ValueMealDisplayConfig ValueMealDisplay;
        public readonly ReportConfig Report;


        public ReportsNodeConfig()
            : base("ReportsNode", "")
        {
            // NodeName is the only parameter here without a default; lookup ignores case, so
            // "Front" and "FRONT" both select this node.
            NodeName = new StringParameter("NodeName", "Node name of the configuration.");
            
            SelectedCurrency = new StringParameter("SelectedCurrency", "Selected foreign currency.")
            {
                DefaultValue = "OFF",
                Value = "OFF"
            };

            ServicTarget = new IntParameter("ServicTarget", "Selected service target.")
            {
                DefaultValue = 90,
                Value = 90
            };

            OEPETarget = new IntParameter("OEPETarget", "Selected OEPE target.")
            {
                DefaultValue = 120,
                Value = 120
            };

            // PrintSlip holds the text "false" rather than a boolean, so readers have to compare
            // or parse the string.
            PrintSlip = new StringParameter("PrintSlip", "If uses print slip")
            {
                DefaultValue = "false",
                Value = "false"
            };

            DonationProductCode = new IntParameter("DonationProductCode", "Donation product code")
            {
                DefaultValue = -1,
                Value = -1
            };

            // The nested subsections take their own defaults from their constructors, not from
            // this class.
            ValueMealDisplay = new ValueMealDisplayConfig();
            Report = new ReportConfig();
            
        }
    }
}
