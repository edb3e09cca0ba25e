/*
 * Defines serializable data-contract classes for a sale tied to a customer: a sale header with
 * totals, store, customer and loyalty fields, plus lists of line items, tenders, promotion ids and
 * discounts. IdentifiedSale's constructor sets each list to an empty one, and its static
 * DocumentKey builds a string key from an order key. Every property carries [DataMember], so
 * DataContractSerializer writes and reads all of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.IdentifiedSaleContract
{
    /// <summary>
    /// One discount on a sale; its type is a plain int with no enum attached here.
    /// </summary>
    [Serializable]
    [DataContract]
    public class IdentifiedSaleDiscount
    {
        [DataMember]
        public int DiscountId { get; set; }
        [DataMember]
        public int DiscountType { get; set; }
        [DataMember]
        public decimal DiscountAmount { get; set; }
    }

    [Serializable]
    [DataContract]
    public class IdentifiedSale
    {
        public IdentifiedSale()
        {
            // Lists start empty so callers can add without null checks; DataContractSerializer
            // does not run this constructor, so a list absent from incoming data stays null.
            IdentifiedSaleItems = new List<IdentifiedSaleItem>();
            PromotionIds = new List<long>();
            TenderTypes = new List<TenderType>();
            Discounts = new List<IdentifiedSaleDiscount>();
        }

        public static string DocumentKey(string orderKey)
        {
            // Prefixes the order key, e.g. "A12" becomes "IdentifiedSale/A12"; a null key is
            // concatenated as empty, leaving only the prefix.
            return "IdentifiedSale/" + orderKey;
        }

        [DataMember]
        public string OrderKey { get; set; }
        [DataMember]
        public decimal TotalAmount { get; set; }
        [DataMember]
        public decimal GrossAmount { get; set; }
        [DataMember]
        public int CustomerId { get; set; }
        [DataMember]
        public int OfferId { get; set; }
        [DataMember]
        public IList<IdentifiedSaleItem> IdentifiedSaleItems { get; set; }
        [DataMember]
        public IList<long> PromotionIds { get; set; }
        [DataMember]
        public bool HasExclusivePromotion { get; set; }
        [DataMember]
        public IList<TenderType> TenderTypes { get; set; }
        [DataMember]
        public decimal BeforeDiscountTotalAmount { get; set; }
        [DataMember]
        public decimal TaxTotalAmount { get; set; }

        [DataMember]
        public decimal BeforeDiscountTaxTotalAmount { get; set; }
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime CreatedAt { get; set; }

        [DataMember]
        public string OrderTakerPlatform { get; set; }

        [DataMember]
        public string DayPart { get; set; }

        [DataMember]
        public string TransactionKind { get; set; }

        [DataMember]
        public string PodType { get; set; }

        [DataMember]
        public int StoreId { get; set; }

        [DataMember]
        public int RewardId { get; set; }

        [DataMember]
        public string LoyaltyCardId { get; set; }

        [DataMember]
        public int LoyaltyCardType { get; set; }

        /// <summary>
        /// Sale-level discounts, kept separate from the per-item prices in IdentifiedSaleItems.
        /// </summary>
        [DataMember]
        public IList<IdentifiedSaleDiscount> Discounts { get; set; }
    }

    /// <summary>
    /// One product line of an IdentifiedSale, holding quantities, unit prices and promotion data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class IdentifiedSaleItem
    {
        [DataMember]
        public int ProductCode { get; set; }
        [DataMember]
        public int Quantity { get; set; }
        /// <summary>
        /// Nullable so a line with no promotion can carry null rather than a number.
        /// </summary>
        [DataMember]
        public long? PromotionId { get; set; }
        [DataMember]
        public int QuantityPromo { get; set; }
        [DataMember]
        public decimal NetUnitPrice { get; set; }
        [DataMember]
        public decimal UnitPrice { get; set; }
        [DataMember]
        public decimal TaxUnitAmount { get; set; }
        [DataMember]
        public int PromotionCounter { get; set; }
        [DataMember]
        public bool Eligible { get; set; }
        [DataMember]
        public int Level { get; set; }
        [DataMember]
        public string ProductType { get; set; }
        [DataMember]
        public int DefaultQuantity { get; set; }
        [DataMember]
        public decimal DiscountedPrice { get; set; }
    }

    /// <summary>
    /// One payment on the sale: a tender id paired with the amount paid.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TenderType
    {
        [DataMember]
        public int TenderId { get; set; }
        [DataMember]
        public decimal Amount { get; set; }
    }
}
