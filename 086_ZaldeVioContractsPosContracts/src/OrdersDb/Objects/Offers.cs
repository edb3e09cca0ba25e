/*
 * Records one offer on a sale: its ids, its override, applied and clear flags, and the discount it
 * carries. Every member is a settable auto-property, so no state rules are enforced here.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Offers
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public long TagId { get; set; }

        [DataMember]
        public bool Override { get; set; }

        [DataMember]
        public bool Applied { get; set; }

        [DataMember]
        public bool ClearAfterOverride { get; set; }

        [DataMember]
        public long PromotionId { get; set; }

        [DataMember]
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// This type is a string, unlike Discount.DiscountType, which is an int.
        /// </summary>
        [DataMember]
        public string DiscountType { get; set; }

        [DataMember]
        public bool Reward { get; set; }
    }
}
