using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Exceptions;
using System;
using System.Collections.Generic;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// PromoItem action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Runtime.Serialization.DataContract(Name = "PromoItem")]
    public class PromoItemAction : PromotionAction
    {
        /// <summary>
        /// Gets or sets the item to promo
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "item")]
        [System.Xml.Serialization.XmlAttribute("item")]
        public string Item { get; set; }

        /// <summary>
        /// Makes every item under the alias free by setting its price to "0.00". Throws
        /// UnknownAliasException when the alias was never matched.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            ItemMatch aliasedItem = state.Matches.GetAlias(this.Item);

            if (aliasedItem == null)
            {
                throw new UnknownAliasException(this.Item);
            }

            List<PromotionActionResponse> resp = new List<PromotionActionResponse>();

            // for each item matched, make sure to split it if it has a different qty than required
            // and set their price to 0
            foreach (SingleMatch match in aliasedItem.Items)
            {
                // A matched line with a larger quantity than the match is split first, so only the
                // matched units become free.
                SplitItemResponse splitResp;
                var item = state.Matches.MatchSplitting(match, state.RegisterState.Sale, out splitResp);

                if (splitResp != null)
                {
                    // The split response goes before the price response so the seq it creates
                    // exists when the price is applied.
                    resp.Add(splitResp);
                }

                resp.Add(new ActionResponses.SetItemPriceResponse() { Seq = item.Seq, Price = "0.00"});
            }

            return resp;
        }
    }
}
