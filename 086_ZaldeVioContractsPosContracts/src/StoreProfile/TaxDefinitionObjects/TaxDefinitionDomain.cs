using ZaldeVio.Framework.Configuration;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.TaxDefinitionObjects
{
    /// <summary>
    /// Defines the placeholder for the receipt header/footer contents.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class DefaultReceipt : ConfigurationSectionHolder
    {
        /// <summary>
        /// It is the placeholder for the receipt header contents
        /// </summary>
        public readonly StringParameter Header = new StringParameter("Header", "It is the placeholder for the receipt header contents");

        /// <summary>
        /// It is the placeholder for the receipt footer contents.
        /// </summary>
        public readonly StringParameter Footer = new StringParameter("Footer", "It is the placeholder for the receipt footer contents.");

        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultReceipt() : base("DefaultReceipt", "Defines the placeholder for the receipt header/footer contents.")
        {
        }
    }

    /// <summary>
    /// Defines if the tax should be displayed on the sales panel
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class DisplayTax : ConfigurationSectionHolder
    {
        /// <summary>
        /// Is currently not in use. Reserved for future use
        /// </summary>
        public readonly BooleanParameter ToCustomer = new BooleanParameter("ToCustomer", "Is currently not in use. Reserved for future use");

        /// <summary>
        /// Controls if the tax should be displayed on the sales panel
        /// </summary>
        public readonly BooleanParameter OnSalePanel = new BooleanParameter("OnSalePanel", "Controls if the tax should be displayed on the sales panel");

        /// <summary>
        /// Is currently not in use. Reserved for future use
        /// </summary>
        public readonly BooleanParameter OnReceipt = new BooleanParameter("OnReceipt", "Is currently not in use. Reserved for future use");

        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayTax() : base("DisplayTax", "Defines if the tax should be displayed on the sales panel")
        {
        }
    }

    /// <summary>
    /// Contains the excludsion rules to be applied when calculating the 'Grand Total' accumulator value.
    /// </summary>
    public class GrandTotalExclusion : ConfigurationSectionHolder
    {        
        /// <summary>
        /// Assigned in the constructor because it needs the AllowedValues list. It stays readonly
        /// afterwards.
        /// </summary>
        public readonly StringParameter Option;

        public GrandTotalExclusion()
            : base("GrandTotalExclusion", "Contains the exclusion rules to be applied when calculating the registers 'Grand Total' accumulator value.")
        {
            // Each GrandTotalExclusion holds one Option. Several exclusions are configured as
            // several entries in the GrandTotalExclusions list.
            Option = new StringParameter("Option", "Defines which transactions will be excluded in the register 'grand total' calculation") { AllowedValues = new List<string>
            { "GT_PROMO", "GT_WASTE", "GT_EMPMEAL", "GT_MGRMEAL", "GT_REFUND", "GT_VOID", 
              "GT_GT", "GT_VOIDITEM", "GT_VOIDSALE", "GT_DISCOUNT", "GT_GIFT", "GT_OTHERRECEIPTS", "GT_COUPON"}};
        }       
    }

    /// <summary>
    /// Holds parameters that are responsible to manage the restaurant's tax behaviour according to its legal name and store tax policies.
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class TaxDefinition : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the restaurant legal name that may be used to print bank checks and other reports
        /// </summary>
        public readonly StringParameter LegalName;

        /// <summary>
        /// Defines the placeholder for the receipt header/footer contents.
        /// </summary>
        public DefaultReceipt DefaultReceipt;

        /// <summary>
        /// Defines the text to be displayed on the Line Display when the POS is in Idle Mode
        /// </summary>
        public readonly StringParameter WelcomeMessage;

        /// <summary>
        /// Defines how the price was defined in the product database
        /// </summary>
        public readonly StringParameter MenuPriceBasis;

        /// <summary>
        /// Defines the tax calculation method
        /// </summary>
        public readonly StringParameter CalculationType;

        /// <summary>
        /// Defines if the tax should be displayed on the sales panel
        /// </summary>
        public DisplayTax DisplayTax;

        /// <summary>
        /// Contains the excludsion rules to be applied when calculating the 'Grand Total' accumulator value.
        /// </summary>
        public ListSectionHolder<GrandTotalExclusion> GrandTotalExclusions;

        /// <summary>
        /// Constructor
        /// </summary>
        public TaxDefinition():
            base("TaxDefinition", "Defines parameters related to taxes, receipts and grand total definitions")
        {
            // All parameters and sub-sections are created here, so none of these fields is null
            // after construction.
            LegalName = new StringParameter("LegalName", "Defines the restaurant legal name that may be used to print bank checks and other reports");
            DefaultReceipt = new DefaultReceipt();
            WelcomeMessage = new StringParameter("WelcomeMessage", "Defines the text to be displayed on the Line Display when the POS is in Idle Mode");
            // Only "GROSS" and "NET" are allowed. This decides whether menu prices are read as
            // including tax or excluding it.
            MenuPriceBasis = new StringParameter("MenuPriceBasis", "Defines how the price was defined in the product database") { AllowedValues = new List<string> { "GROSS", "NET" } };
            // Only "BY_ITEM" or "BY_TOTAL" are allowed. This sets whether tax is calculated per
            // line item or once on the order total.
            CalculationType = new StringParameter("CalculationType", "Defines the tax calculation method") { AllowedValues = new List<string> { "BY_ITEM", "BY_TOTAL" } };
            DisplayTax = new DisplayTax();
            // Starts empty, which means no transactions are excluded until exclusions are
            // configured.
            GrandTotalExclusions = new ListSectionHolder<GrandTotalExclusion>("GrandTotalExclusions", "Contains the exclusion rules to be applied when calculating the registers 'Grand Total' accumulator value.") { DefaultElements = new List<GrandTotalExclusion>() };
        }
    }
}
