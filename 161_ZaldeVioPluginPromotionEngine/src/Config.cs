/*
 * Declares the "PriceRuleConfiguration" settings section: twelve boolean switches and one string
 * that decide whether subitems such as choices, upcharges, can-add and extra items are discounted
 * or charged alongside promotions. Each parameter is created and given a default in the
 * constructor. PriceRuleConfiguration reads every parameter's Value once, when it is built.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Plugin.PromotionEngine
{
    /// <summary>
    /// The fields are readonly, so each parameter object is fixed at construction, and consumers
    /// read its Value.
    /// </summary>
    public class Config : ConfigurationSectionHolder
    {
        public readonly BooleanParameter AllowDiscountForNonCostInclusiveChoices;
        public readonly BooleanParameter AllowDiscountForVmUpcharge;
        public readonly BooleanParameter AllowDiscountsForCanAdd;
        public readonly BooleanParameter AllowDiscountsForExtra;
        public readonly BooleanParameter EnablePromotionalDiscountsforChoices;
        public readonly BooleanParameter EnableNonCostInclusiveChoiceChargeWhenPromo;
        public readonly BooleanParameter EnableExtraChargeWhenOtherPromotional;
        public readonly BooleanParameter EnableCanAddChargeWhenOtherPromotional;
        public readonly BooleanParameter EnableChargeForUpchargeWhenOtherPromotional;
        public readonly BooleanParameter EnableChargeNonCostInclusiveChoicesWhenOtherPromotional;
        public readonly BooleanParameter ApplyTotalPromotionalPriceRule;
        public readonly BooleanParameter ApplyIndividualPromotionalPriceRule;
        public readonly StringParameter PromoWhenFree;

        /// <summary>
        /// The section name passed to the base is "PriceRuleConfiguration", the same name as the
        /// class that copies these values.
        /// </summary>
        public Config()
            : base("PriceRuleConfiguration", "Section with parameters that enables/disables charging for subitems")
        {
            // Apply Total Promotion Price Rule as well as Apply Independet Promotion Price Rule.
            ApplyTotalPromotionalPriceRule = new BooleanParameter("ApplyTotalPromotionalPriceRule", "");
            // Both promotional price rule flags start as false.
            ApplyTotalPromotionalPriceRule.DefaultValue = false;

            ApplyIndividualPromotionalPriceRule = new BooleanParameter("ApplyIndividualPromotionalPriceRule", "");
            ApplyIndividualPromotionalPriceRule.DefaultValue = false;

            //	Can Free be Promotional when charging lower price for an item
            PromoWhenFree = new StringParameter("PromoWhenFree", "");
            // A string rather than a flag, so more than two modes are possible. Only
            // "ALWAYS_PROMO" appears here, as the default, and no other accepted values are listed
            // in this code.
            PromoWhenFree.DefaultValue = "ALWAYS_PROMO";

            // Product Choice
            AllowDiscountForNonCostInclusiveChoices = new BooleanParameter
                                                        (
                                                            "AllowDiscountForNonCostInclusiveChoices",
                                                            ""
                                                        );
            // Of the four AllowDiscount switches, this one, can-add and extra default to true. The
            // VM upcharge switch below is the only one that defaults to false.
            AllowDiscountForNonCostInclusiveChoices.DefaultValue = true;

            // vm upcharge
            AllowDiscountForVmUpcharge = new BooleanParameter("AllowDiscountForVmUpcharge", "");
            AllowDiscountForVmUpcharge.DefaultValue = false;

            // Can Add
            AllowDiscountsForCanAdd = new BooleanParameter("AllowDiscountsForCanAdd", "");
            AllowDiscountsForCanAdd.DefaultValue = true;

            // Extra
            AllowDiscountsForExtra = new BooleanParameter("AllowDiscountsForExtra", "");
            AllowDiscountsForExtra.DefaultValue = true;

            // EnablePromotionalDiscountsForChoices
            EnablePromotionalDiscountsforChoices = new BooleanParameter("EnablePromotionalDiscountsforChoices", "");
            // Promotional discounts for choices start disabled.
            EnablePromotionalDiscountsforChoices.DefaultValue = false;

            EnableNonCostInclusiveChoiceChargeWhenPromo = new BooleanParameter("EnableNonCostInclusiveChoiceChargeWhenPromo", "");
            // This flag starts as false. The four "WhenOtherPromotional" flags that follow all
            // default to true.
            EnableNonCostInclusiveChoiceChargeWhenPromo.DefaultValue = false;

            EnableExtraChargeWhenOtherPromotional = new BooleanParameter("EnableExtraChargeWhenOtherPromotional", "");
            EnableExtraChargeWhenOtherPromotional.DefaultValue = true;

            EnableCanAddChargeWhenOtherPromotional = new BooleanParameter("EnableCanAddChargeWhenOtherPromotional", "");
            EnableCanAddChargeWhenOtherPromotional.DefaultValue = true;

            EnableChargeForUpchargeWhenOtherPromotional = new BooleanParameter("EnableChargeForUpchargeWhenOtherPromotional", "");
            EnableChargeForUpchargeWhenOtherPromotional.DefaultValue = true;

            EnableChargeNonCostInclusiveChoicesWhenOtherPromotional = new BooleanParameter("EnableChargeNonCostInclusiveChoicesWhenOtherPromotional", "");
            EnableChargeNonCostInclusiveChoicesWhenOtherPromotional.DefaultValue = true;

        }
    }
}
