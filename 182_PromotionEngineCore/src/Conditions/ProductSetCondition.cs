/*
 * Configures a product set, given by codes or by the codes of another aliased set, with
 * quantities, price bounds and flags. Evaluation goes to state.Matches.TryMatch, and revalidation
 * asks state.Matches.GetMatch for an existing match. Before evaluation, PreProcess links sets
 * through CodesFromAlias and Alias by accumulating minimum quantities into MinTotalQty. Equality
 * and hashing cover the serialized settings, not MinTotalQty.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "ProductSet")]
    [DataContract(Name = "ProductSet")]
    public class ProductSetCondition : PromotionCondition, IEquatable<ProductSetCondition>
    {
        [XmlAttribute("codes")]
        [DataMember(Name = "codes")]
        public string Codes { get; set; }

        [XmlIgnore]
        public IEnumerable<int> CodesInt => this.Codes == null ? new int[] { } : this.Codes.Split('|').Select(c => Convert.ToInt32(c)).ToArray();

        [XmlAttribute("codesFromAlias")]
        [DataMember(Name = "codesFromAlias")]
        public string CodesFromAlias { get; set; }

        [XmlAttribute("qty")]
        [DataMember(Name = "qty", IsRequired = true)]
        public string QtyStr { get; set; }

        [XmlIgnore]
        public int Qty
        {
            get
            {
                // A missing qty attribute means a quantity of 1; the text is parsed with the
                // current culture, while the setter writes it with the invariant culture.
                return this.QtyStr == null ? 1 : int.Parse(this.QtyStr);
            }
            set
            {
                this.QtyStr = value.ToString(CultureInfo.InvariantCulture);
            }
        }
        
        [XmlAttribute("minQty")]
        [DataMember(Name = "minQty", IsRequired = false)]
        public string MinQty { get; set; }
        
        [XmlIgnore]
        public int? MinQtyInt
        {
            get
            {
                // Null when minQty is absent, which lets callers fall back to Qty, as PreProcess
                // does.
                return this.MinQty == null ? (int?)null : Convert.ToInt32(this.MinQty);
            }
            set
            {
                this.MinQty = value == null ? null : value.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [XmlAttribute("eligible")]
        [DataMember(Name = "eligible", IsRequired = false)]
        public bool Eligible { get; set; }

        /// <summary>
        /// Not serialized; it is filled in by PreProcess of another set whose CodesFromAlias names
        /// this set's Alias.
        /// </summary>
        [XmlIgnore]
        public int? MinTotalQty { get; set; }

        [XmlAttribute("alias")]
        [DataMember(Name = "alias", IsRequired = false)]
        public string Alias { get; set; }

        [XmlAttribute("sameCode")]
        [DataMember(Name = "sameCode", IsRequired = false)]
        public bool SameCode { get; set; }

        [XmlAttribute("anyProduct")]
        [DataMember(Name = "anyProduct", IsRequired = false)]
        public bool AnyProduct { get; set; }

        [XmlAttribute("minUnitPrice")]
        [DataMember(Name = "minUnitPrice", IsRequired = false)]
        public decimal MinUnitPrice { get; set; }

        [XmlAttribute("minUnitPriceAlias")]
        [DataMember(Name = "minUnitPriceAlias", IsRequired = false)]
        public string MinUnitPriceAlias { get; set; }

        [XmlAttribute("maxUnitPrice")]
        [DataMember(Name = "maxUnitPrice", IsRequired = false)]
        public decimal MaxUnitPrice { get; set; }

        [XmlAttribute("maxUnitPriceAlias")]
        [DataMember(Name = "maxUnitPriceAlias", IsRequired = false)]
        public string MaxUnitPriceAlias { get; set; }

        [XmlAttribute("includeMatches")]
        [DataMember(Name = "includeMatches", IsRequired = false)]
        public bool IncludeMatches { get; set; }

        [XmlAttribute("sort")]
        [DataMember(Name = "sort", IsRequired = false)]
        public ItemSortMethod Sort { get; set; }

        /// <summary>
        /// Compares every serialized setting; MinTotalQty is left out, so two sets that differ only
        /// in the accumulated total are equal.
        /// </summary>
        public bool Equals(ProductSetCondition other) => other != null &&
            other.Codes == this.Codes &&
            other.CodesFromAlias == this.CodesFromAlias &&
            other.QtyStr == this.QtyStr &&
            other.MinQty == this.MinQty &&
            other.Eligible == this.Eligible &&
            other.Alias == this.Alias &&
            other.SameCode == this.SameCode &&
            other.AnyProduct == this.AnyProduct &&
            other.MinUnitPrice == this.MinUnitPrice &&
            other.MinUnitPriceAlias == this.MinUnitPriceAlias &&
            other.MaxUnitPrice == this.MaxUnitPrice &&
            other.MaxUnitPriceAlias == this.MaxUnitPriceAlias &&
            other.IncludeMatches == this.IncludeMatches &&
            other.Sort == this.Sort;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var pc = obj as ProductSetCondition;
            return pc != null && this.Equals(pc);
        }

        /// <summary>
        /// Because ?? binds looser than +, a non-null Codes makes the hash just Codes' hash, and
        /// the weighted sum of the other fields is used only when Codes is null; equal objects
        /// still hash equally.
        /// </summary>
        public override int GetHashCode() =>

            this.Codes?.GetHashCode() ??
            2 * (this.CodesFromAlias?.GetHashCode() ?? 0) +
            3 * (this.QtyStr?.GetHashCode() ?? 0) +
            4 * (this.MinQty?.GetHashCode() ?? 0) +
            5 * this.Eligible.GetHashCode() +
            6 * (this.Alias?.GetHashCode() ?? 0) +
            7 * this.SameCode.GetHashCode() +
            8 * this.AnyProduct.GetHashCode() +
            9 * this.MinUnitPrice.GetHashCode() +
            10 * (this.MinUnitPriceAlias?.GetHashCode() ?? 0) +
            11 * this.MaxUnitPrice.GetHashCode() +
            12 * (this.MaxUnitPriceAlias?.GetHashCode() ?? 0) +
            13 * this.IncludeMatches.GetHashCode() +
            14 * this.Sort.GetHashCode();

        /// <summary>
        /// The promotion ID is passed only in active mode with a current promotion;
        /// ActiveCurrentStep is post-incremented, so each set evaluated gets the next step number,
        /// for example 0 and then 1.
        /// </summary>
        internal override bool ValidateCondition(InternalState state) => 
            state.Matches.TryMatch(
                            this,
                            state.RegisterState.Sale,
                            (state.ActiveMode && state.CurrentPromotion != null) ? state.CurrentPromotion.Id.ToString() : null,
                            state.ActivePromotionCounter, 
                            (state.ActiveCurrentStep++).ToString());

        /// <summary>
        /// Example: this set has CodesFromAlias "A", no minQty and Qty 2, and the set with Alias
        /// "A" has minQty 3 and no MinTotalQty, so its MinTotalQty becomes 2 + 3 = 5; a second set
        /// pointing at "A" with Qty 1 raises it to 6.
        /// </summary>
        internal override void PreProcess(InternalState state, Promotion promotion)
        {
            if (!string.IsNullOrWhiteSpace(this.CodesFromAlias))
            {
                // Only top-level ProductSetCondition entries of the promotion are searched, and
                // only the first with a matching alias is updated.
                ProductSetCondition related = promotion.Conditions.OfType<ProductSetCondition>().FirstOrDefault(c => c.Alias == this.CodesFromAlias);
                if (related != null)
                {
                    related.MinTotalQty = this.MinQtyInt.GetValueOrDefault(this.Qty) + related.MinTotalQty.GetValueOrDefault(related.MinQtyInt.GetValueOrDefault(related.Qty));
                }
            }
        }

        /// <summary>
        /// Holds when state.Matches already has a match for this set in the sale, without matching
        /// anew.
        /// </summary>
        internal override bool RevalidateCondition(InternalState state) =>
            state.Matches.GetMatch(
                           this,
                           state.RegisterState.Sale,
                           false,
                           true) != null;
    }
}
