/*
 * Carries a sale's customer id and loyalty card details as a data contract, where every property
 * is a plain serialized member with no checks.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Customer related information for a sale
    /// </summary>
    [Serializable]
    [DataContract]
    public class Customer
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string LoyaltyCardId { get; set; }

        [DataMember]
        public int LoyaltyCardType { get; set; }
    }
}
