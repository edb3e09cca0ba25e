/*
 * Holds one tax on a sale: id, name, rate, the tax and base amounts, and the same two amounts
 * before promotions. It carries only [DataContract], without the [Serializable] mark that the
 * other objects here have.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb.Objects
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Tax related information for a sale
    /// </summary>
    [DataContract]
    public class Tax
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public decimal Rate { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public decimal BaseAmount { get; set; }

        [DataMember]
        public decimal BeforePromotionAmount { get; set; }

        [DataMember]
        public decimal BeforePromotionBaseAmount { get; set; }
    }
}
