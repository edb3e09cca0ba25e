/*
 * Holds reward data for an order as a plain property bag with no logic. It can be serialized both
 * by the data contract serializer and by formatters that rely on Serializable.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    /// <summary>
    /// Under DataContract, only members marked DataMember are serialized. All ten properties here
    /// carry that mark, and none sets a Name, so renaming a property changes its serialized name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Rewards
    {
        [DataMember]
        public int RewardId { get; set; }

        [DataMember]
        public long TagId { get; set; }

        [DataMember]
        public string LoyaltyCardId { get; set; }

        [DataMember]
        public int LoyaltyCardType { get; set; }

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

        [DataMember]
        public string DiscountType { get; set; }
    }
}
