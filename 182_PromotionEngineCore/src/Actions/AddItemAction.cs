using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Conditions;
using PromotionEngine.Core.Exceptions;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// AddItem action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [System.Runtime.Serialization.DataContract(Name = "AddItem")]
    public class AddItemAction : PromotionAction
    {
        /// <summary>
        /// Qty starts at 1 so a rule that omits the qty attribute adds a single item; DiscountLimit
        /// of 0 means no cap.
        /// </summary>
        public AddItemAction()
        {
            this.Qty = 1;
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }

        /// <summary>
        /// Existing matching items are used up first and only the remainder is added as a new line,
        /// so the sale never gains more than Qty in total. Example: Qty 3 and two matching units
        /// already in the sale add one new item of qty 1.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            var resp = new List<PromotionActionResponse>();

            int qtyRemaining = this.Qty;

            if (!string.IsNullOrEmpty(this.MatchExisting))
            {
                // Only runs when MatchExisting is set; otherwise the full Qty is added.
                qtyRemaining = MatchExistingItems(state, resp, qtyRemaining);
            }

            // Zero or negative means existing items already covered the quantity, so nothing is
            // added and resp holds only the responses from matching.
            if (qtyRemaining > 0)
            {
                Sale sale = state.RegisterState.Sale;
                // When Code names an alias that is already matched, the new item copies the code
                // of the first sale item in that match instead of using Code as a literal product
                // code.
                ItemMatch existingMatch = state.Matches.GetAlias(this.Code);
                string newCode;

                if (existingMatch != null)
                {
                    int[] seqs = existingMatch.Items.Select(i => i.Seq).ToArray();
                    // First throws if none of the matched seqs is still in the sale.
                    int newCodeInt = sale.SaleItems.Where(si => seqs.Contains(si.Seq)).Select(si => si.Code).First();
                    newCode = newCodeInt.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    newCode = this.Code;
                }

                // Max throws on an empty sale, so this path assumes the sale already holds at
                // least one item. The new seq is one past the highest, so it cannot clash with an
                // existing line.
                int newSeq = sale.SaleItems.Max(item => item.Seq) + 1;

                SaleItem newSaleItem = new SaleItem() 
                {
                    Code = int.Parse(newCode.Split('|').First()),
                    Level = 0, 
                    UnitPrice = 0.00m, 
                    Seq = newSeq,
                    Name = "Added item",
                    Qty = qtyRemaining
                };

                // The item is added to the working sale so later actions in the same promotion see
                // it and its seq.
                sale.SaleItems.Add(newSaleItem);

                resp.Add(new ActionResponses.AddItemResponse() {Code = newCode, NewSeq = newSeq, Qty = qtyRemaining, Price = this.Price, DiscountLimit = this.DiscountLimit });
                // Registers the new line under Alias so later actions can refer to it by that
                // name.
                state.Matches.CreateMatch(sale, newSeq, this.Alias, this.Eligible);
            }

            return resp;
        }

        /// <summary>
        /// Returns the quantity still to add after subtracting every matched existing item.
        /// </summary>
        private int MatchExistingItems(InternalState state, List<PromotionActionResponse> resp, int qtyRemaining)
        {
            Sale sale = state.RegisterState.Sale;
            Conditions.ProductSetCondition prodSetCond = new Conditions.ProductSetCondition();
            prodSetCond.Codes = this.MatchExisting;
            // MinQty "1" lets a partial match count, so fewer existing units than Qty still reduce
            // the remainder.
            prodSetCond.MinQty = "1";
            prodSetCond.Qty = this.Qty;
            prodSetCond.Alias = this.Alias;

            // we want to split existing matching items and keep track of the qty that has been added
            ItemMatch matchedItems = state.Matches.GetMatch(prodSetCond, sale, false, false, null, null, null);

            // no items matched, exit right away
            if (matchedItems == null)
            {
                return qtyRemaining;
            }

            foreach (SingleMatch matchedItem in matchedItems.Items)
            {
                // Existing items are repriced only when a price or a price source is given;
                // without one they still count toward the quantity but are left as they are.
                if (!String.IsNullOrEmpty(this.Price) || !String.IsNullOrEmpty(this.PriceFromCode))
                {
                    SplitItemResponse splitResp;
                    // Splitting keeps the repriced part at the matched quantity; any split
                    // response must come before the price response that refers to its seq.
                    SaleItem saleItem = state.Matches.MatchSplitting(matchedItem, sale, out splitResp);

                    if (splitResp != null)
                    {
                        resp.Add(splitResp);
                    }

                    resp.Add(new ActionResponses.SetItemPriceResponse() { Seq = saleItem.Seq, Price = this.Price, PriceFromCode = this.PriceFromCode });
                }

                qtyRemaining -= matchedItem.Qty;
            }

            return qtyRemaining;
        }

        /// <summary>
        /// Gets or sets the product set that the new item must match to, i.e. the quantity cannot
        /// increased.  The first matching item in this set is used as the product code for the new
        /// product, but quantity must match
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "matchExisting")]
        [System.Xml.Serialization.XmlAttribute("matchExisting")]
        public string MatchExisting { get; set; }

        /// <summary>
        /// Gets or sets the code(s) of the item to add
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "code")]
        [System.Xml.Serialization.XmlAttribute("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the quantity of items to add, defaults to 1
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "qty")]
        [System.Xml.Serialization.XmlAttribute("qty")]
        public int Qty { get; set; }

        /// <summary>
        /// Gets or sets the price of the item that was added, if not specified the item 
        /// added will have the price of the code given
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "price")]
        [System.Xml.Serialization.XmlAttribute("price")]
        public string  Price { get; set; }

        /// <summary>
        /// Gets or sets the code size to copy the price from.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "priceFromCode")]
        [System.Xml.Serialization.XmlAttribute("priceFromCode")]
        public string PriceFromCode { get; set; }


        [System.Runtime.Serialization.DataMember(Name = "alias")]
        [System.Xml.Serialization.XmlAttribute("alias")]
        public string Alias { get; set; }
        
        [System.Runtime.Serialization.DataMember(Name = "eligible")]
        [System.Xml.Serialization.XmlAttribute("eligible")]
        public bool Eligible { get; set; }
    }
}
