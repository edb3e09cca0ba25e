/*
 * Serializable data contract for one price entry, identified by its combination of price code, tax
 * code and tax type rule.
 */
namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Price information for the given Combination of PriceCode,TaxCode and TaxTypeRules
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProductDbPriceItem
    {
        /// <summary>
        /// Defaults describe a priced zero-amount entry: Entry 0, Price 0, eat-in price code, flat
        /// tax rule, tax code Never, HasPrice true.
        /// </summary>
        public ProductDbPriceItem()
        {
            this.Entry = 0;
            this.TaxTypeRule = TaxTypeRule.Flat;
            this.Price = 0M;
            this.TaxCode = TaxCode.Never;
            this.PriceCode = PriceCode.EatIn;
            this.HasPrice = true;
        }

        [DataMember]
        public PriceCode PriceCode { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public int Entry { get; set; }

        [DataMember]
        public TaxCode TaxCode { get; set; }

        [DataMember]
        public TaxTypeRule TaxTypeRule { get; set; }

        /// <summary>
        /// HasPrice starts true, so a Price of 0 alone does not mark the entry as unpriced; it must
        /// be set false explicitly.
        /// </summary>
        [DataMember]
        public bool HasPrice { get; set; }
    }
}
