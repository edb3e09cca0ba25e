/*
 * Holds when at least one child holds, trying children in list order.
 */
namespace PromotionEngine.Core.Conditions
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "or")]
    [DataContract(Name = "or")]
    public class OrCondition : MultipleCondition
    {
        internal override bool ValidateCondition(InternalState state)
        {
            foreach (var condition in this.Conditions)
            {
                // Each child gets its own transaction, so matches recorded by a failing child are
                // rolled back and only the first passing child's matches are committed.
                state.Matches.BeginTransaction();
                if (condition.ValidateCondition(state))
                {
                    state.Matches.CommitTransaction();
                    return true;
                }

                state.Matches.RollbackTransaction();
            }

            return false;
        }
    }
}
