/*
 * Requires every child condition to pass: state.Matches is opened as a transaction and children
 * run in order. At the first failing child, later children are skipped, the transaction is rolled
 * back and false is returned. Otherwise it is committed, so an empty list passes.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace PromotionEngine.Core.Conditions
{
    [Serializable]
    // XmlSerializer:
    [XmlRoot(ElementName = "and")]
    // DataContracSerializer and NetDataContractSerializer:
    [System.Runtime.Serialization.DataContract(Name = "and")]
    public class AndCondition : MultipleCondition
    {
        internal override bool ValidateCondition(InternalState state)
        {
            state.Matches.BeginTransaction();

            if (Conditions.Any(condition => !condition.ValidateCondition(state)))
            {
                state.Matches.RollbackTransaction();
                return false;
            }

            state.Matches.CommitTransaction();
            return true;
        }
    }
}
