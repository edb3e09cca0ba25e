using ZaldeVio.Framework.Configuration;
using System.Collections.Generic;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.LocalizationObjects
{
    /// <summary>
    /// Defines the system currency, symbol used on the restaurante, also how many digits system will show after decimal separator
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Currency : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the system currency used on the restaurant
        /// </summary>
        public readonly StringParameter Name = new StringParameter("Name", "Defines the system currency used on the restaurant");

        /// <summary>
        /// Defines the system currency symbol used on the restaurant
        /// </summary>
        public readonly StringParameter Symbol = new StringParameter("Symbol", "Defines the system currency symbol used on the restaurant");

        /// <summary>
        /// Defines how many decimal digits the system will show after the decimal separator
        /// </summary>
        public readonly IntParameter Decimals = new IntParameter("Decimals", "Defines how many decimal digits the system will show after the decimal separator");

        /// <summary>
        /// Constructor
        /// </summary>
        public Currency() : base("Currency", "Defines the system currency, symbol used on the restaurante, also how many digits system will show after decimal separator")
        {
        }
    }

    /// <summary>
    /// Indicates which format will be used to display negative/positive currency
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class CurrencyFormat : ConfigurationSectionHolder
    {
        /// <summary>
        /// Indicates which format will be used to display negative currency
        /// </summary>
        public readonly StringParameter Negative = new StringParameter("Negative", "Indicates which format will be used to display negative currency");

        /// <summary>
        /// Indicates which format will be used to display positive currency
        /// </summary>
        public readonly StringParameter Positive = new StringParameter("Positive", "Indicates which format will be used to display positive currency");

        /// <summary>
        /// Constructor
        /// </summary>
        public CurrencyFormat() : base("CurrencyFormat", "Indicates which format will be used to display negative/positive currency")
        {
        }
    }

    /// <summary>
    /// Defines the system time/date format
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Format : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the system date format
        /// </summary>
        public readonly StringParameter Date = new StringParameter("Date", "Defines the system date format");

        /// <summary>
        /// Defines the system time format
        /// </summary>
        public readonly StringParameter Time = new StringParameter("Time", "Defines the system time format");

        /// <summary>
        /// Constructor
        /// </summary>
        public Format() : base("Format", "Defines the system time/date format")
        {
        }
    }

    /// <summary>
    /// Defines parameters necessary to localize the NP6 behavior according to the target markets of the restaurant
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Localization : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the country ID for the restaurant, normally the country where the restaurant is located
        /// </summary>
        public readonly StringParameter CountryId = new StringParameter("CountryId", "Defines the country ID for the restaurant, normally the country where the restaurant is located");

        /// <summary>
        /// Defines the restaurant default language
        /// </summary>     
        public readonly StringParameter Language = new StringParameter("Language", "Defines the restaurant default language");

        /// <summary>
        /// Indicates if it is necessary to use a dialect
        /// </summary>        
        public readonly StringParameter Variant = new StringParameter("Variant", "Indicates if it is necessary to use a dialect");

        /// <summary>
        /// These sub-sections are created eagerly, so they are never null after construction.
        /// </summary>
        public Format Format = new Format();
        public Separator Separator = new Separator();
        public Currency Currency = new Currency();
        /// <summary>
        /// Circulating is the minimum amount for the native tender. Legal is the minimum amount
        /// considered for tax calculation.
        /// </summary>
        public MinAmount MinAmount = new MinAmount();
        public CurrencyFormat CurrencyFormat = new CurrencyFormat();
        /// <summary>
        /// One RoundingRule holds a rule for each of Order Total, Total Due, Discount and the
        /// Default case.
        /// </summary>
        public RoundingRule RoundingRule = new RoundingRule();

        /// <summary>
        /// Constructor
        /// </summary>
        public Localization() : base("Localization", "Defines parameters necessary to localize the NP6 behavior according to the target markets")
        {            
        }
    }

    /// <summary>
    /// Defines the minimum amount that will be considered to calculate the tax or the allowed for the native order
    /// </summary>
    /// <remarks>
    /// It will not be possible to pay the remainder of a bill for which the Total Due is below the specified amount.
    /// </remarks>    
    public class MinAmount : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the minimum amount allowed for the native tender
        /// </summary>
        public readonly DecimalParameter Circulating = new DecimalParameter("Circulating", "Defines the minimum amount allowed for the native tender");

        /// <summary>
        /// Defines the minimum amount that will be considered to calculate the tax
        /// </summary>
        public readonly DecimalParameter Legal = new DecimalParameter("Legal", "Defines the minimum amount that will be considered to calculate the tax");

        /// <summary>
        /// Constructor
        /// </summary>
        public MinAmount() : base("MinAmount", "Defines the minimum amount that will be considered to calculate the tax or the allowed for the native order")
        {
        }
    }

    /// <summary>
    /// Defines the rounding rules for the 'Order Total', 'Total Due', 'Discount' and 'Default' values
    /// </summary>
    /// <remarks>
    /// The parameters are used to localize the numeric display rounding rules on a restaurant localization basis.
    /// </remarks>
    public class RoundingRule : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the rounding rules for the Order Total values
        /// </summary>
        public readonly StringParameter OrderTotal = new StringParameter("OrderTotal", "Defines the rounding rules for the Order Total values") {AllowedValues = RoundingType.AllowedValues };

        /// <summary>
        /// Defines the rounding rules for the Total Due values
        /// </summary>
        public readonly StringParameter TotalDue = new StringParameter("TotalDue", "Defines the rounding rules for the Total Due values") { AllowedValues = RoundingType.AllowedValues };

        /// <summary>
        /// Defines the rounding rules for the Discount values
        /// </summary>
        public readonly StringParameter Discount = new StringParameter("Discount", "Defines the rounding rules for the Discount values") { AllowedValues = RoundingType.AllowedValues };

        /// <summary>
        /// Defines the rounding rules for the Default values
        /// </summary>
        public readonly StringParameter Default = new StringParameter("Default", "Defines the rounding rules for the Default values") { AllowedValues = RoundingType.AllowedValues, DefaultValue = "FALSE" } ;

        /// <summary>
        /// Constructor
        /// </summary>
        public RoundingRule()
            : base("RoundingRule", "Defines the rounding rules for the 'Order Total', 'Total Due', 'Discount' and 'Default' values")
        {
        }
    }

    /// <summary>
    /// Shared allowed values for every RoundingRule parameter.
    /// </summary>
    public static class RoundingType
    {
        /// <summary>
        /// This is a mutable static list that every RoundingRule parameter references. Adding to it
        /// or removing from it changes the allowed values for all of them at once.
        /// </summary>
        public static List<string> AllowedValues = new List<string> {"FALSE", "TRUE", "ROUND_NEAREST", "ROUND_UP", "ROUND_DOWN"};
    }

    /// <summary>
    /// Defines the separator character for decimals/thousands on the system
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Separator : ConfigurationSectionHolder
    {
        /// <summary>
        /// Defines the separator character for decimals on the system
        /// </summary>
        public readonly StringParameter Decimal = new StringParameter("Decimal", "Defines the separator character for decimals on the system");

        /// <summary>
        /// Defines the separator character for thousands on the system
        /// </summary>
        public readonly StringParameter Thousand = new StringParameter("Thousand", "Defines the separator character for thousands on the system");

        /// <summary>
        /// Constructor
        /// </summary>
        public Separator() : base("Separator", "Defines the separator character for decimals/thousands on the system")
        {
        }
    }
}
