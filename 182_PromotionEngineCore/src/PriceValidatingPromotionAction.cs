/*
 * Checks whether a promotion action would raise prices, comparing before and after amounts for
 * each matched sale item and its can-add, extra and non-cost-inclusive choice sub-items.
 * ValidatePrices calls BeforeValidation, then MatchItems, and passes each matched item to
 * ValidateItemPrices. ValidateItemPrices calls the subclass's ValidateLevelZeroItemPrice for the
 * parent item, then one Calculate method per sub-item kind. Subclasses that discount override
 * IsDiscount and GetDiscountedPrice. ApplyIndividualPromotionalPriceRule decides whether any
 * failed comparison aborts the whole check or whether the amounts are still summed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PromotionEngine.Core.Conditions;

namespace PromotionEngine.Core
{
    [Serializable]
    public abstract class PriceValidatingPromotionAction : PromotionAction
    {
        /// <summary>
        /// Implementations set per-unit before and after prices for the top-level item and return
        /// false when the action is not acceptable for it; callers multiply these by the matched
        /// quantity.
        /// </summary>
        protected abstract bool ValidateLevelZeroItemPrice(SaleItem item, IPriceRuleConfiguration config, string saleType, out decimal beforeActionPrice, out decimal afterActionPrice);

        /// <summary>
        /// Supplies the matched items, each with a Seq and Qty, and the Eligible flag used in
        /// ValidatePrices.
        /// </summary>
        internal abstract ItemMatch MatchItems(InternalState state);

        /// <summary>
        /// Clamps negative results, for example from subtracting upcharges, to zero so an after
        /// price never goes below free.
        /// </summary>
        protected decimal NormalizePrice(decimal price)
        {
            if (price < decimal.Zero)
                price = decimal.Zero;

            return price;
        }

        /// <summary>
        /// Together with GetDiscountedPrice, these defaults describe a non-discount action that
        /// leaves prices unchanged.
        /// </summary>
        protected virtual bool IsDiscount()
        {
            return false;
        }

        protected virtual decimal GetDiscountedPrice(decimal originalPrice, bool allowDiscount)
        {
            return originalPrice;
        }

        protected bool CalculateCanAddPrices(SaleItem saleItem, IPriceRuleConfiguration config, int parentQty, int parentMatchedQty, out decimal beforeActionConsolidatedPrice, out decimal afterActionConsolidatedPrice)
        {
            // Takes the sub-item's share for the matched parent units: TotalPrice 6 with parentQty
            // 3 and 2 matched gives 4. parentQty must be non-zero, because decimal division by
            // zero throws.
            afterActionConsolidatedPrice = beforeActionConsolidatedPrice = (saleItem.TotalPrice / parentQty) * parentMatchedQty;

            if (IsDiscount())
            {
                // Discount actions pass the can-add permission flag to GetDiscountedPrice, while
                // other actions make the can-add free unless charging is enabled.
                afterActionConsolidatedPrice = GetDiscountedPrice(beforeActionConsolidatedPrice, config.AllowDiscountsForCanAdd);
            }
            else if (!config.EnableCanAddChargeWhenOtherPromotional)
            {
                afterActionConsolidatedPrice = 0;
            }

            afterActionConsolidatedPrice = NormalizePrice(afterActionConsolidatedPrice);

            // A false result means the action would make this sub-item cost more than before.
            return afterActionConsolidatedPrice <= beforeActionConsolidatedPrice;
        }

        protected bool CalculateExtraPrices(SaleItem saleItem, IPriceRuleConfiguration config, int parentQty, int parentMatchedQty, out decimal beforeActionConsolidatedPrice, out decimal afterActionConsolidatedPrice)
        {
            afterActionConsolidatedPrice = beforeActionConsolidatedPrice = (saleItem.TotalPrice / parentQty) * parentMatchedQty;

            if (IsDiscount())
            {
                afterActionConsolidatedPrice = GetDiscountedPrice(beforeActionConsolidatedPrice, config.AllowDiscountsForExtra);
            }
            else if (!config.EnableExtraChargeWhenOtherPromotional)
            {
                afterActionConsolidatedPrice = 0;
            }

            afterActionConsolidatedPrice = NormalizePrice(afterActionConsolidatedPrice);

            return afterActionConsolidatedPrice <= beforeActionConsolidatedPrice;
        }

        protected bool CalculateNonCostInclusiveChoicePrices(SaleItem saleItem, bool isParentPromoted, IPriceRuleConfiguration config, int parentQty, int parentMatchedQty, out decimal beforeActionConsolidatedPrice, out decimal afterActionConsolidatedPrice)
        {
            afterActionConsolidatedPrice = beforeActionConsolidatedPrice = (saleItem.TotalPrice / parentQty) * parentMatchedQty;

            // For a promoted parent with charging disabled, the choice becomes free, and the clamp
            // below is skipped because zero needs none.
            if (isParentPromoted && !config.EnableNonCostInclusiveChoiceChargeWhenPromo)
            {
                afterActionConsolidatedPrice = 0;
            }
            else
            {
                if (IsDiscount())
                {
                    // A discount on choices is allowed only when both configuration flags permit
                    // it.
                    afterActionConsolidatedPrice = GetDiscountedPrice(beforeActionConsolidatedPrice, config.EnablePromotionalDiscountsforChoices && config.AllowDiscountForNonCostInclusiveChoices);
                }
                else if (saleItem.ReferencePriceDecimal != null && saleItem.UnitPrice != decimal.Zero)
                {
                    // TotalPrice / UnitPrice counts choice units, which is split per parent unit
                    // and priced at the reference price. For example, 6 / 2 = 3 units, divided by
                    // parentQty 3 gives 1, times 1.5 times 2 matched gives an upcharge of 3.
                    var upcharge = ((saleItem.TotalPrice / saleItem.UnitPrice) / parentQty) * saleItem.ReferencePriceDecimal.Value * parentMatchedQty;
                    // Continuing the example, the before price 4 minus upcharge 3 leaves 1 above
                    // the reference price, and each flag below removes its own portion.
                    var chargeableUpchargePrice = beforeActionConsolidatedPrice - upcharge;

                    var hasUpcharge = chargeableUpchargePrice > decimal.Zero;

                    if (!config.EnableChargeNonCostInclusiveChoicesWhenOtherPromotional)
                        afterActionConsolidatedPrice -= upcharge;

                    if (hasUpcharge && !config.EnableChargeForUpchargeWhenOtherPromotional)
                        afterActionConsolidatedPrice -= chargeableUpchargePrice;
                }
                else if (!config.EnableChargeNonCostInclusiveChoicesWhenOtherPromotional)
                {
                    afterActionConsolidatedPrice = 0;
                }

                afterActionConsolidatedPrice = NormalizePrice(afterActionConsolidatedPrice);
            }

            return afterActionConsolidatedPrice <= beforeActionConsolidatedPrice;
        }

        internal bool ValidateItemPrices(SaleItem item, List<SaleItem> subItems, int levelZeroItemMatchedQty, IPriceRuleConfiguration config, string saleType, bool dependsOnOtherProducts, out decimal beforeActionPrice, out decimal afterActionPrice)
        {
            // A failed top-level check aborts only under the individual rule; otherwise the out
            // prices it set are still used.
            if(!ValidateLevelZeroItemPrice(item, config, saleType, out beforeActionPrice, out afterActionPrice)
                && config.ApplyIndividualPromotionalPriceRule)
            {
                return false;
            }

            // The level-zero prices are per-unit, so they are scaled to the matched quantity
            // before sub-item amounts are added.
            beforeActionPrice = beforeActionPrice * levelZeroItemMatchedQty;
            afterActionPrice = afterActionPrice * levelZeroItemMatchedQty;

            // This uses only the parent's after price, before sub-items are added, and only choice
            // pricing reads it.
            var isPromoted = IsPromoted(afterActionPrice, dependsOnOtherProducts, config);

            // Units already promoted are excluded, so sub-item shares are divided over the
            // remaining parent quantity.
            var parentQty = item.Qty - item.QuantityPromo;

            foreach (var canAdd in subItems.Where(c => c.IsCanAdd).ToList())
            {
                decimal canAddBeforePrice;
                decimal canAddAfterPrice;
                // When the rule is off, a failing can-add's amounts are still added to the totals.
                if (!CalculateCanAddPrices(canAdd, config, parentQty, levelZeroItemMatchedQty, out canAddBeforePrice, out canAddAfterPrice))
                {
                    if (config.ApplyIndividualPromotionalPriceRule)
                    {
                        return false;
                    }
                }

                beforeActionPrice += canAddBeforePrice;
                afterActionPrice += canAddAfterPrice;
            }

            foreach (var extra in subItems.Where(c => c.IsExtra).ToList())
            {
                decimal extraBeforePrice;
                decimal extraAfterPrice;
                if (!CalculateExtraPrices(extra, config, parentQty, levelZeroItemMatchedQty, out extraBeforePrice, out extraAfterPrice))
                {
                    if (config.ApplyIndividualPromotionalPriceRule)
                    {
                        return false;
                    }
                }

                beforeActionPrice += extraBeforePrice;
                afterActionPrice += extraAfterPrice;
            }

            foreach (var choice in subItems.Where(c => c.IsChoice && !c.IsCostInclusive).ToList())
            {
                decimal choiceBeforeActionPrice;
                decimal choiceAfterActionPrice;

                if (!CalculateNonCostInclusiveChoicePrices(choice, isPromoted, config, parentQty, levelZeroItemMatchedQty, out choiceBeforeActionPrice, out choiceAfterActionPrice))
                {
                    if (config.ApplyIndividualPromotionalPriceRule)
                    {
                        return false;
                    }
                }

                beforeActionPrice += choiceBeforeActionPrice;
                afterActionPrice += choiceAfterActionPrice;
            }

            return true;
        }

        /// <summary>
        /// A parent counts as promoted only at an after price of exactly zero, with PromoWhenFree
        /// matching, case-insensitively, "ALWAYS_PROMO" or "true", or
        /// "DISCOUNT_WITH_REQUIRED_PURCHASE" when nothing else is required. A null setting matches
        /// none of these.
        /// </summary>
        private static bool IsPromoted(decimal price, bool dependsOnOtherProducts, IPriceRuleConfiguration config)
        {
            return price == decimal.Zero && (string.Compare(config.PromoWhenFree, "ALWAYS_PROMO", true, CultureInfo.InvariantCulture) == 0
                                             || string.Compare(config.PromoWhenFree, "true", true, CultureInfo.InvariantCulture) == 0

                                             || (
                                                    string.Compare(config.PromoWhenFree, "DISCOUNT_WITH_REQUIRED_PURCHASE", true, CultureInfo.InvariantCulture) == 0
                                                    && !dependsOnOtherProducts
                                                )
                                            );
        }

        /// <summary>
        /// This no-op hook runs once per ValidatePrices call, before matching, with the normalized
        /// sale type.
        /// </summary>
        internal virtual void BeforeValidation(IPriceRuleConfiguration config, string saleType)
        {
        }

        internal bool ValidatePrices(Promotion promotion, InternalState state, IPriceRuleConfiguration config, out IEnumerable<decimal> beforeActionPrices, out IEnumerable<decimal> afterActionPrices)
        {
            // Hyphens and spaces are stripped from the sale type, so "Take-Out" becomes "TakeOut".
            var saleType = state.RegisterState.Sale.Type.Replace("-", "").Replace(" ", "");

            BeforeValidation(config, saleType);

            var actionBeforePrices = new List<decimal>();
            var actionAfterPrices = new List<decimal>();

            ItemMatch itemMatch = MatchItems(state);
            // The discount counts as depending on other products when there are punch-card,
            // sale-amount or item-quantity conditions, or when the match is not eligible.
            var dependsOnOtherProducts = promotion.PunchCardConditions.Count > 0
                || promotion.Conditions.OfType<SaleAmountCondition>().Any()
                || promotion.Conditions.OfType<ItemsQuantityCondition>().Any()
                || !itemMatch.Eligible;
            foreach (var item in itemMatch.Items)
            {
                // A matched item with no sale item of the same Seq is skipped, adding nothing to
                // either list.
                var saleItem = state.RegisterState.Sale.SaleItems.FirstOrDefault(i => i.Seq == item.Seq);

                if (saleItem != null)
                {
                    // Only direct children, whose ParentInt equals the parent's Seq, are priced
                    // with the parent.
                    var subItems = state.RegisterState.Sale.SaleItems.Where(c => c.ParentInt.HasValue && c.ParentInt.Value == saleItem.Seq).ToList();

                    // The matched quantity comes from the match, not from the sale item's full
                    // Qty.
                    var matchedQty = item.Qty;

                    decimal actionBeforePrice;
                    decimal actionAfterPrice;

                    if (!ValidateItemPrices(saleItem, subItems, matchedQty, config, saleType, dependsOnOtherProducts, out actionBeforePrice, out actionAfterPrice))
                    {
                        if (config.ApplyIndividualPromotionalPriceRule)
                        {
                            // On abort, both outputs are empty rather than partial.
                            beforeActionPrices = Enumerable.Empty<decimal>();
                            afterActionPrices = Enumerable.Empty<decimal>();

                            return false;
                        }
                    }

                    actionBeforePrices.Add(actionBeforePrice);
                    actionAfterPrices.Add(actionAfterPrice);
                }
            }

            // The two lists hold one entry per found matched item, in match order, so their
            // indexes line up.
            beforeActionPrices = actionBeforePrices;
            afterActionPrices = actionAfterPrices;

            return true;
        }
    }
}
