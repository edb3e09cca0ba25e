namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Condition for a minimum and maximum count of items in the sale transaction.
    /// </summary>
    [Serializable]
    // XmlSerializer:
    [XmlRoot("ItemsQuantity")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "ItemsQuantity")]
    public class ItemsQuantityCondition : PromotionCondition
    {
        /// <summary>
        /// Minimum amount of items.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "minimum", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("minimum")]
        public int Minimum { get; set; }
        
        /// <summary>
        /// Maximum amount of items.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "maximum", IsRequired = false, EmitDefaultValue = false)]
        [XmlAttribute("maximum")] 
        public int Maximum { get; set; }

        /// <summary>
        /// Include eligible items.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "includeEligible", IsRequired = false)]
        [XmlAttribute("includeEligible")]
        public bool IncludeEligible { get; set; }

        /// <summary>
        /// Include non (non-product) items.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "includeNonProduct", IsRequired = false)]
        [XmlAttribute("includeNonProduct")]
        public bool IncludeNonProduct { get; set; }
        
        /// <summary>
        /// Whether promotional items should be included.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "includePromotional", IsRequired = false)]
        [XmlAttribute("includePromotional")]
        public bool IncludePromotional { get; set; }

        /// <summary>
        /// Exclude items with these codes (Delimiter separated string).
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "excludeCodes", IsRequired = false)]
        [XmlAttribute("excludeCodes")]
        public string ExcludeCodes {
            get { return _excludeCodes; }
            set
            {
                _excludeCodes = value;
                // Blank values give an empty list. Otherwise a non-numeric code or an empty entry
                // throws FormatException.
                _excludeCodesSplit = string.IsNullOrWhiteSpace(value) ? new int[0] : value.Split('|').Select(int.Parse).ToArray();
            }
        }
		
        /// <summary>
        /// Whether item with family group GIFT_COUPON should be included
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "includeGiftCoupons", IsRequired = false)]
        [XmlAttribute("includeGiftCoupons")]
        public bool IncludeGiftCoupons { get; set; }

        private string _excludeCodes;
        private int[] _excludeCodesSplit;

        /// <summary>
        /// Constructs a new ItemQuantityCondition with sane defaults. Can be used when not creating an object from XML.
        /// </summary>
        public ItemsQuantityCondition()
        {
            Minimum = 0;
            Maximum = 0;

            IncludeEligible = true;
            IncludeNonProduct = true;
            IncludePromotional = true;

            IncludeGiftCoupons = false;

            _excludeCodesSplit = new int[0];
        }

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize pattern: a zero Maximum, meaning no limit, is
        /// left out of the XML.
        /// </summary>
        public bool ShouldSerializeMaximum()
        {
            return Maximum != 0;
        }
        
        internal override bool ValidateCondition(InternalState state)
        {
            // If both limits are set to zero, the condition always passes
            if (Minimum == 0 && Maximum == 0)
            {
                return true;
            }
            
            // Only top-level rows (Level 0) are counted.
            IEnumerable<SaleItem> items = 
                from c in state.RegisterState.Sale.SaleItems 
                where c.Level == 0 
                select c;

            // Drop non products
            if (!IncludeNonProduct)
            {
                items = from c in items where !c.NonProduct select c;
            }

            // Drop excluded codes
            if (_excludeCodesSplit != null && _excludeCodesSplit.Length > 0)
            {
                items = from item in items where !_excludeCodesSplit.Contains(item.Code) select item;
            }

            // If this test stage is a part of a promotion test, drop items of that promotion.
            if (state.CurrentPromotion != null)
            {
                // Items already given to the promotion under test are left out, so they do not
                // count toward its own quantity.
                items = from item in items where (item.PromotionId != state.CurrentPromotion.Id) select item;
            }

            // Drop coupons
            if (!IncludeGiftCoupons)
            {
                items = from item in items where (item.FamilyGroup == null || !item.FamilyGroup.Equals("GIFT_COUPON", StringComparison.InvariantCultureIgnoreCase)) select item;
            }

            // Materialized so the sequence numbers and the quantities below use the same filtered
            // rows.
            var saleItems = items.ToList();

            // Get a list of seqnums 
            var seqsToCount = saleItems.Select(c => c.Seq).ToList();

            // Count promotional items
            var promotionsCount = 0;

            // If promotional items are excluded, all matched quantities except
            // excluded-from-promotion items are subtracted; otherwise, if eligible items are
            // excluded, only eligible matches are. Both subtract quantities limited to the counted
            // rows.
            if (!IncludePromotional)
            {
                // Count all
                promotionsCount = 
                    state.Matches.Sum(c => c.Items
                        .Where(i => !i.ExcludedFromPromotions && seqsToCount.Contains(i.Seq))
                        .Sum(i => i.Qty));
            }
            else if (!IncludeEligible)
            {
                // Limit to eligible
                promotionsCount = 
                    state.Matches.Where(c => c.Eligible)
                        .Sum(c => c.Items
                            .Where(i => seqsToCount.Contains(i.Seq))
                            .Sum(i => i.Qty));
            }

            // Add quantity promotions
            promotionsCount += saleItems.Sum(c => c.QuantityPromo);

            // Count ITEMS in transaction (not rows)
            var count = saleItems.Sum(c => c.Qty) - promotionsCount;

            // Check the maximum
            if (Maximum != 0 && count > Maximum)
            {
                // A zero Maximum means no upper limit. Example: quantities 3+2, QuantityPromo 1,
                // gives count 4; maximum 3 fails.
                return false;
            }

            // Check the minimum
		    return count >= Minimum;
        }
    }
}
