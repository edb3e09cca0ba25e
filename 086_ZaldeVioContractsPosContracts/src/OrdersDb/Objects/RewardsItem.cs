/*
 * Holds per-item discount values, including the price before the reward, as a serializable data
 * contract whose three properties all serialize.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    [Serializable]
    [DataContract]
    public class RewardsItem
    {
        [DataMember]
        public decimal DiscountAmount { get; set; }

        [DataMember]
        public decimal BeforeRewardPrice { get; set; }

        [DataMember]
        public string DiscountType { get; set; }
    }
}
