/*
 * Holds one discount's id, numeric type code and amount as a serializable data contract, with no
 * validation or derived values.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Discount
    {
        [DataMember]
        public int DiscountId { get; set; }

        [DataMember]
        public int DiscountType { get; set; }

        [DataMember]
        public decimal DiscountAmount { get; set; }
    }
}
