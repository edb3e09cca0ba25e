/*
 * Describes a promotion's id, name, discount amount, type and limit, plus exclusive and
 * sale-discount flags.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Promotion
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public decimal DiscountAmount { get; set; }

        [DataMember]
        public string DiscountType { get; set; }

        /// <summary>
        /// Held as a string here, while PromotionApplied keeps DiscountLimit as a decimal.
        /// </summary>
        [DataMember]
        public string DiscountLimit { get; set; }

        [DataMember]
        public bool Exclusive { get; set; }

        [DataMember]
        public string PromotionName { get; set; }

        [DataMember]
        public bool IsSaleDiscount { get; set; }
    }
}
