/*
 * Swaps matched sale items for another product code, either one fixed NewCode or a per-code lookup
 * parsed from the CodeMap string. The setter of CodeMap rebuilds the private dictionary, so every
 * later lookup uses the most recently assigned map. MatchItems and ApplyAction both resolve the
 * Item alias and throw UnknownAliasException when it is unknown. ValidateLevelZeroItemPrice uses
 * the same code choice to price the replacement, and ApplyAction splits each match before emitting
 * its ReplaceItemResponse.
 */
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// ReplaceItem action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "ReplaceItem")]
    public class ReplaceItemAction : PriceValidatingPromotionAction
    {
        /// <summary>
        /// The item to replace
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "item")]
        [System.Xml.Serialization.XmlAttribute("item")]
        public string Item { get; set; }

        /// <summary>
        /// The new code to use
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "newCode")]
        [System.Xml.Serialization.XmlAttribute("newCode")]
        public int NewCode { get; set; }

        /// <summary>
        /// Allows mapping existing codes to new codes using key - value pairs separated by a colon.  If a code is 
        /// not present in the map the NewCode property is used instead.
        /// Example: 20294:20285|20295:20286|20296:20287|20314:20305|20315:20306|20316:20288|20317:20290|20318:20289|20319:20291|24529:24541
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "codeMap")]
        [System.Xml.Serialization.XmlAttribute("codeMap")]
        public string CodeMap 
        {
            get
            {
                return this._codeMap;
            }
            // Every assignment reparses the string, so the text and the dictionary never disagree;
            // malformed text makes the setter throw.
            set
            {
                this._codeMap = value;
                // Assigning null stores a null dictionary, after which every item falls back to
                // NewCode.
                this._codeMapDict = ParseCodeMap(value);
            }
        }
        private string _codeMap;
        /// <summary>
        /// Keys are existing item codes and values are their replacements; null when no map is set.
        /// </summary>
        private Dictionary<int, int> _codeMapDict;

        /// <summary>
        /// Responses come in match order, each optional split response directly before that item's
        /// replace response.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            ItemMatch aliasedItem = state.Matches.GetAlias(this.Item);

            if (aliasedItem == null)
            {
                throw new UnknownAliasException(this.Item);
            }

            List<PromotionActionResponse> resp = new List<PromotionActionResponse>();

            // Each match may cover only part of a sale line's quantity, so the line is split first
            // and the replacement applies to the piece with the matched quantity.
            foreach (SingleMatch match in aliasedItem.Items)
            {
                SplitItemResponse splitResp;
                var item = state.Matches.MatchSplitting(match, state.RegisterState.Sale, out splitResp);

                if (splitResp != null)
                {
                    resp.Add(splitResp);
                }

                int newCode;

                // The lookup uses the code of the item returned by the split, so a code absent
                // from the map, or a missing map, gets NewCode; with map "1:2", code 1 becomes 2
                // and code 3 becomes NewCode.
                if (this._codeMapDict == null || !this._codeMapDict.TryGetValue(item.Code, out newCode))
                {
                    newCode = this.NewCode;
                }


                resp.Add(new ActionResponses.ReplaceItemResponse() { Seq = item.Seq, NewCode = newCode });
            }


            return resp;
        }

        /// <summary>
        /// Builds the code lookup from pairs separated by '|' with a colon between key and value,
        /// for example "1:2|3:4" gives 1→2 and 3→4.
        /// </summary>
        private static Dictionary<int, int> ParseCodeMap(string value)
        {
            // A null map string yields a null dictionary rather than an empty one.
            if (value == null)
            {
                return null;
            }

            // converting map into a dictionary
            // 20294:20285|20295:20286|20296:20287|20314:20305|20315:20306|20316:20288|20317:20290|20318:20289|20319:20291|24529:24541
            // ==>
            // 20294 => 20285, 20295 => 20286, 20295 => 20286, ...
            return value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries) // split into keyValue pairs
                        .Select(c => c.Split(':'))                                        // split into key and value
                        .Select(c => new int[2] { int.Parse(c[0], CultureInfo.InvariantCulture), int.Parse(c[1], CultureInfo.InvariantCulture) })  // parse int
                        .ToDictionary(c => c[0], c => c[1]);    // convert to dictionary
        }

        /// <summary>
        /// Checks the price that the replacement product would have and reports the prices before
        /// and after the swap.
        /// </summary>
        protected override bool ValidateLevelZeroItemPrice(SaleItem item, IPriceRuleConfiguration config, string saleType, out decimal beforeActionPrice, out decimal afterActionPrice)
        {
            beforeActionPrice = item.UnitPrice;

            int newCode;

            // Chooses the new code the same way ApplyAction does, so the price that is checked
            // belongs to the code that is emitted.
            if (this._codeMapDict == null || !this._codeMapDict.TryGetValue(item.Code, out newCode))
            {
                newCode = this.NewCode;
            }

            // checking price with new product
            decimal? price = config.GetProductPrice(newCode, saleType);
            // When the configuration has no price for the new code, the current unit price is
            // kept, and the check then passes.
            afterActionPrice = price ?? beforeActionPrice;

            // The swap is rejected only when the individual promotional price rule is on and the
            // new product costs more than the current unit price.
            return !config.ApplyIndividualPromotionalPriceRule || afterActionPrice <= item.UnitPrice;
        }

        /// <summary>
        /// Returns the items named by the Item alias so they can be validated, and fails fast on an
        /// unknown alias.
        /// </summary>
        internal override ItemMatch MatchItems(InternalState state)
        {
            ItemMatch aliasedItem = state.Matches.GetAlias(this.Item);

            if (aliasedItem == null)
            {
                throw new UnknownAliasException(this.Item);
            }

            return aliasedItem;
        }


    }
}
