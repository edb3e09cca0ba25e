using ZaldeVio.Framework.Configuration;
using System.ComponentModel.Composition;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Configurations
{
    /// <summary>
    /// Exported through MEF as an IConfigurationSection. These options control how value meals
    /// appear on receipts and reports.
    /// </summary>
    [Export(typeof(IConfigurationSection))]
    public class ValueMealDisplayConfig : ConfigurationSectionHolder
    {
        /// <summary>
        /// Indicates if it should show the value meal as a single price.
        /// </summary>
        public readonly BooleanParameter ShowAsSinglePrice = new BooleanParameter("ShowAsSinglePrice", "Indicates if it should show the value meal as a single price.")
        {
            DefaultValue = false
        };
        /// <summary>
        /// Indicates if the receipt should show upcharges.
        /// </summary>
        public readonly BooleanParameter ShowUpCharge = new BooleanParameter("ShowUpCharge", "Indicates if the receipt should show upcharges.")
        {
            DefaultValue = true
        };
        /// <summary>
        /// Gets or sets the upcharge text.
        /// </summary>
        public readonly StringParameter UpchargeText = new StringParameter("UpchargeText", "Gets or sets the upcharge text.")
        {
            DefaultValue = "Drink Upcharge"
        };
        /// <summary>
        /// Indicates if the report should show discounts.
        /// </summary>
        public readonly BooleanParameter ShowDiscount = new BooleanParameter("ShowDiscount", "Indicates if the report should show discounts.")
        {
            DefaultValue = false
        };
        /// <summary>
        /// Gets or sets the discount text.
        /// </summary>
        public readonly StringParameter DiscountText = new StringParameter("DiscountText", "Gets or sets the discount text.")
        {
            DefaultValue = "Down Charge"
        };
        /// <summary>
        /// Indicates if the receipt should show inline text.
        /// </summary>
        public readonly BooleanParameter InlineText = new BooleanParameter("InlineText", "Indicates if the receipt should show inline text.")
        {
            DefaultValue = false
        };
        /// <summary>
        /// Indicates if the receipt should suppress discounts.
        /// </summary>
        public readonly BooleanParameter SuppressDiscount = new BooleanParameter("SuppressDiscount", "Indicates if the receipt should suppress discounts.")
        {
            DefaultValue = true
        };

        /// <summary>
        /// The section name is "ValueMealDisplay" and the description is empty.
        /// </summary>
        public ValueMealDisplayConfig()
            : base("ValueMealDisplay", "")
        {
        }
    }
}
