using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// SetItemQuantity action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "SetItemQuantity")]
    public class SetItemQuantityAction : PromotionAction
    {
        /// <summary>
        /// Spreads the change between the current and the required total over the matched lines.
        /// Throws UnknownAliasException when the alias is unknown.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            ItemMatch aliasedItem = state.Matches.GetAlias(this.Item);

            if (aliasedItem == null)
            {
                throw new UnknownAliasException(this.Item);
            }

            List<PromotionActionResponse> resp = new List<PromotionActionResponse>();

            int currentQty = aliasedItem.Items.Sum(item => item.Qty);
            // Positive means units are added and negative means units are removed.
            int qtyDiff = (this.NewQty - currentQty); 

            // change quantity of each item, but first sort by qty so that the item responsible for change compensate for the balance
            foreach (SingleMatch match in aliasedItem.Items.OrderByDescending(item => item.Qty))
            {
                SplitItemResponse splitResp;
                var item = state.Matches.MatchSplitting(match, state.RegisterState.Sale, out splitResp);

                if (splitResp != null)
                {
                    resp.Add(splitResp);
                }

                int itemNewQty = item.Qty;

                if (qtyDiff != 0)
                {
                    // No line goes below 0; whatever a line cannot absorb passes to the next one.
                    // Example: lines 3 and 1, NewQty 1: diff -3 sets the first line to 0 and
                    // leaves the second at 1.
                    itemNewQty = Math.Max(0, item.Qty + qtyDiff);
                    // After the first line every positive difference is used up, so only
                    // reductions carry on to the smaller lines.
                    qtyDiff -= (itemNewQty - item.Qty); // subtract specific item qty change from remaining qty diff
                }

                resp.Add(new SetItemQuantityResponse() { Seq = item.Seq, NewQty = itemNewQty});
            }

            return resp;
        }

        /// <summary>
        /// Gets or sets the alias of the item matched
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "item")]
        [System.Xml.Serialization.XmlAttribute("item")]
        public string Item { get; set; }

        /// <summary>
        /// Gets or sets the new quantity of item
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newQty")]
        [System.Xml.Serialization.XmlAttribute("newQty")]
        public int NewQty { get; set; }
    }
}
