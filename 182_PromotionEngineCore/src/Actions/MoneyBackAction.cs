/*
 * Gives a fixed amount back on the sale by returning one MoneyBackResponse that copies Amount,
 * without reading or changing the sale or the match state.
 */
using PromotionEngine.Core.ActionResponses;
using System;
using System.Collections.Generic;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// MoneyBack action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "MoneyBack")]
    public class MoneyBackAction : PromotionAction
    {
        /// <summary>
        /// Gets or sets the money back amount
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "amount")]
        [System.Xml.Serialization.XmlAttribute("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// The state parameter is ignored, so the result depends only on Amount.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            // The list always holds exactly one response; a zero Amount is passed through as is.
            return new List<PromotionActionResponse>() {new ActionResponses.MoneyBackResponse() {Amount = this.Amount}};
        }
    }
}
