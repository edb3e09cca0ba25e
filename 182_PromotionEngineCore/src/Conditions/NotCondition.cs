/*
 * Holds only when none of its children holds.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "not")]
    [DataContract(Name = "not")]
    public class NotCondition : MultipleCondition
    {
        internal override bool ValidateCondition(InternalState state)
        {
            // Any stops at the first child that holds; the transaction then rolls back whatever
            // that evaluation recorded in state.Matches, and it is committed only when every child
            // fails.
            state.Matches.BeginTransaction();
            if (this.Conditions.Any(condition => condition.ValidateCondition(state)))
            {
                state.Matches.RollbackTransaction();
                return false;
            }

            state.Matches.CommitTransaction();
            return true;
        }
    }
}
