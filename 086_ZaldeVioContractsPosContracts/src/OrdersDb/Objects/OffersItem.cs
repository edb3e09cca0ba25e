/*
 * Keeps the per-item effect of an offer: the discount amount, the price before the offer, the
 * discount type as text and a reward flag, all without checks.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class OffersItem
    {
        [DataMember]
        public decimal DiscountAmount { get; set; }

        [DataMember]
        public decimal BeforeOfferPrice { get; set; }

        [DataMember]
        public string DiscountType { get; set; }

        [DataMember]
        public bool Reward { get; set; }
    }
}
