using System;
using System.Runtime.Serialization;
using ZaldeVio.Framework.Persistence;

namespace ZaldeVio.Contracts.OperatorStatistics
{
    /// <summary>
    /// This class is used for basing data model to maintain the Operator statistics.
    /// </summary>
    [DataContract]
    [Entity]
    public class OperatorStatisticData
    {
        /// <summary>
        /// Get or set the business day time.
        /// </summary>
        [DataMember]
        [Indexed]
        public DateTime BusinessDay { get; set; }
        /// <summary>
        /// Get or set the unique id for the operator.
        /// </summary>
        [DataMember]
        [Indexed]
        public string OperatorId { get; set; }
        /// <summary>
        /// Get or set the value for the promotions.
        /// </summary>
        [DataMember]
        public int Promotions { get; set; }
        /// <summary>
        /// Get or set the value for the reductions.
        /// </summary>
        [DataMember]
        public int Reductions { get; set; }
    }
}
