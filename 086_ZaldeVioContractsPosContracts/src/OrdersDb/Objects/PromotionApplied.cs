/*
 * Records how a promotion applied to an item: promotion id and counter, eligibility, original
 * price, code and quantity, discount amount and type, limit, and a choice flag.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class PromotionApplied
    {
        [DataMember]
        public long PromotionId { get; set; }

        [DataMember]
        public int PromotionCounter { get; set; }

        [DataMember]
        public bool Eligible { get; set; }

        [DataMember]
        public decimal OriginalPrice { get; set; }

        [DataMember]
        public decimal DiscountAmount { get; set; }

        [DataMember]
        public string DiscountType { get; set; }

        [DataMember]
        public int OriginalPromoQuantity { get; set; }

        [DataMember]
        public string OriginalCode { get; set; }

        [DataMember]
        public bool PromoChoice { get; set; }

        /// <summary>
        /// A decimal here, unlike the string DiscountLimit on Promotion, so moving a limit between
        /// the two needs a conversion.
        /// </summary>
        [DataMember]
        public decimal DiscountLimit { get; set; }
    }
}
