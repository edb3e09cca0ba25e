/*
 * Promotion condition that passes while today's transaction count, read through
 * PromotionEngineData, stays below Max.
 */
using System;
using System.Xml.Serialization;
using PromotionEngine.Core.DataAccess;

namespace PromotionEngine.Core.Conditions
{
    [Serializable]
    // XmlSerializer:
    [XmlRoot("TransactionCount")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "TransactionCount")]
    public class TransactionCountCondition : PromotionCondition
    {
        [System.Runtime.Serialization.DataMember(Name = "max", IsRequired = true)]
        [XmlAttribute("max")]
        public int Max { get; set; }

        internal override bool ValidateCondition(InternalState state)
        {
            var transactionCount = state.PromotionEngineData.GetTransactionCountToday();
            // The comparison is strict: with Max 100, counts 0 to 99 pass and a count of 100
            // fails.
            return Max > transactionCount;
        }
    }
}
