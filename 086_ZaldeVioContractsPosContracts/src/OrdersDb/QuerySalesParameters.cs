/*
 * Filters for a sales query: POS id, business day, sale status and a result limit.
 */
namespace ZaldeVio.Contracts.PosContracts.OrdersDb
{
    using System;
    using System.Runtime.Serialization;
    using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

    /// <summary>
    /// Parameters for querying sales.
    /// </summary>
    [Serializable]
    [DataContract]
    public class QuerySalesParameters
    {
        [DataMember]
        public string PosId { get; set; }

        /// <summary>
        /// The nullable members can be left null, which stays distinct from a zero day, a zero
        /// limit or a default status.
        /// </summary>
        [DataMember]
        public int? BusinessDay { get; set; }

        [DataMember]
        public SaleStatus? Status { get; set; }

        [DataMember]
        public int? Limit { get; set; }
    }
}
