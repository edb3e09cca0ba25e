/*
 * Checks that a sale's total before discounts reaches Minimum after subtracting the items the
 * settings exclude. Totals are taken before or after tax according to PreTaxValidation. Items are
 * excluded in turn for being non-product, gift coupons or listed in ExcludeCodes, and when
 * IncludeEligible is off the amounts of eligible matches are subtracted too. Excluded items are
 * removed from a working copy of the sale items, so no item is subtracted twice.
 */
using System.Collections.Generic;

namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "SaleAmount")]
    [DataContract(Name = "SaleAmount")]
    public class SaleAmountCondition : PromotionCondition
    {
        private string _excludeCodes;
        private int[] _excludeCodesSplit;

        /// <summary>
        /// These defaults apply when an attribute is absent: compare pre-tax, count eligible and
        /// non-product items, and leave gift coupons out.
        /// </summary>
        public SaleAmountCondition()
        {
            this.PreTaxValidation = true;
            this.IncludeEligible = true;
            this.IncludeNonProduct = true;
            this.IncludeGiftCoupons = false;
            this._excludeCodesSplit = new int[0];
        }


        internal override bool ValidateCondition(InternalState state)
        {
            decimal chargeableAmountToExclude = 0;
            // A copy, so RemoveAll in ExcludeItems never changes the sale's own item collection.
            var saleItems = state.RegisterState.Sale.SaleItems
                                                    .ToList();

            if (!this.IncludeNonProduct)
            {
                chargeableAmountToExclude += this.ExcludeItems(
                    saleItems,
                    (item) => item.NonProduct);
            }

            if (!this.IncludeGiftCoupons)
            {
                // Gift coupons are recognised by a FamilyGroup of "GIFT_COUPON" in any case; a
                // null FamilyGroup never matches.
                chargeableAmountToExclude += this.ExcludeItems(
                    saleItems,
                    (item) => item.FamilyGroup != null && item.FamilyGroup.Equals("GIFT_COUPON", StringComparison.InvariantCultureIgnoreCase));
            }

            if (this._excludeCodesSplit != null && this._excludeCodesSplit.Length > 0)
            {
                chargeableAmountToExclude += this.ExcludeItems(
                    saleItems,
                    (item) => this._excludeCodesSplit.Contains(item.Code));
            }

            if (!this.IncludeEligible)
            {
                chargeableAmountToExclude +=
                    state.Matches
                        .Where(c => c.Eligible).Select(
                            match =>
                                {
                                    // Only items still in the working list count, so an item
                                    // already excluded by an earlier rule is not subtracted again;
                                    // the quantity is the match's own, not the item's, and Single
                                    // throws if a match lists the same Seq twice.
                                    var matchedItems = saleItems.Where(
                                        si => match.Items.Select(i => i.Seq).Contains(si.Seq));
                                    
                                    return this.PreTaxValidation
                                            ? matchedItems.Sum(si => match.Items.Single(i => i.Seq == si.Seq).Qty * si.NetUnitPrice)
                                            : matchedItems.Sum(
                                                si => (match.Items.Single(i => i.Seq == si.Seq).Qty * (si.NetUnitPrice + si.TaxUnitAmount)));
                                })
                        .Sum();
            }

            // Example: Minimum 20, a pre-tax net total of 25 and 6 excluded give 20 <= 19, which
            // fails.
            if (this.PreTaxValidation)
            {
                return this.Minimum <= state.RegisterState.Sale.BeforeDiscountNetTotalAmount - chargeableAmountToExclude;
            }

            return this.Minimum <= state.RegisterState.Sale.BeforeDiscountNetTotalAmount + state.RegisterState.Sale.BeforeDiscountTaxTotalAmount - chargeableAmountToExclude;
        }

        /// <summary>
        /// Removes every item the predicate selects and returns the sum of their amounts as
        /// computed by GetItemTotalAmount.
        /// </summary>
        private decimal ExcludeItems(List<SaleItem> saleItems, Predicate<SaleItem> predicate)
        {
            decimal amountToExclude = 0;
            saleItems.RemoveAll(item =>
                {
                    if (predicate(item))
                    {
                        amountToExclude += this.GetItemTotalAmount(item);
                        return true;
                    }
                    return false;
                });

            return amountToExclude;
        }

        /// <summary>
        /// Quantity times unit price, adding the unit tax only when PreTaxValidation is off.
        /// </summary>
        private decimal GetItemTotalAmount(SaleItem item)
        {
            if (this.PreTaxValidation)
            {
                return item.Qty * item.NetUnitPrice;
            }
            return item.Qty * (item.NetUnitPrice + item.TaxUnitAmount);
        }

        [XmlAttribute("includeEligible")]
        [DataMember(Name = "includeEligible", IsRequired = true)]
        public bool IncludeEligible { get; set; }

        [XmlAttribute("minimum")]
        [DataMember(Name = "minimum", IsRequired = true)]
        public decimal Minimum { get; set; }

        [XmlAttribute("preTaxValidation")]
        [DataMember(Name = "preTaxValidation", IsRequired = false, EmitDefaultValue = true)]
        public bool PreTaxValidation { get; set; }

        [XmlAttribute("includeNonProduct")]
        [DataMember(Name = "includeNonProduct", IsRequired = false)]
        public bool IncludeNonProduct { get; set; }

        [XmlAttribute("excludeCodes")]
        [DataMember(Name = "excludeCodes", IsRequired = false)]
        public string ExcludeCodes
        {
            get
            {
                return this._excludeCodes;
            }

            set
            {
                this._excludeCodes = value;
                // Parsed once on assignment; null or whitespace yields no exclusions, and a
                // non-numeric entry throws when the attribute is set.
                this._excludeCodesSplit = string.IsNullOrWhiteSpace(value)
                                              ? new int[0]
                                              : value.Split('|').Select(int.Parse).ToArray();
            }
        }

        [XmlAttribute("includeGiftCoupons")]
        [DataMember(Name = "includeGiftCoupons", IsRequired = false)]
        public bool IncludeGiftCoupons { get; set; }
    }
}
