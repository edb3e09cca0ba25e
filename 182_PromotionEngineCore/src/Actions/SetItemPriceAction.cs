/*
 * Sets the price of the items matched under an alias. The Price text may be an absolute value, a
 * signed relative amount or a percentage, and it may be combined with the price of another code
 * taken from PriceFromCode. BeforeValidation must run first: ParsePriceAttributes fills the four
 * cached fields that IsDiscount, GetDiscountedPrice and ValidateLevelZeroItemPrice read.
 * ApplyAction does not use that cache. It splits each match and forwards the raw Price,
 * PriceFromCode and DiscountLimit in SetItemPriceResponse for the receiver to apply.
 */
using PromotionEngine.Core.ActionResponses;
using PromotionEngine.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PromotionEngine.Core.Actions
{
    /// <summary>
    /// SetItemPrice action
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Serialization", "SerializableTypesMustBeMarkedWithDataContractAttribute")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [System.Runtime.Serialization.DataContract(Name = "SetItemPrice")]
    public class SetItemPriceAction : PriceValidatingPromotionAction
    {
        /// <summary>
        /// The Price percentage as a fraction, so "120%" is stored as 1.2.
        /// </summary>
        private decimal? _percentage;
        /// <summary>
        /// A signed change to add to the price, set only when Price starts with '+' or '-'.
        /// </summary>
        private decimal? _relativeAmount;
        /// <summary>
        /// An absolute price, either the number in Price or the price looked up for PriceFromCode.
        /// </summary>
        private decimal? _basePrice;
        /// <summary>
        /// The price of the PriceFromCode product, used as the base for a percentage or relative
        /// change in place of the item's own unit price.
        /// </summary>
        private decimal? _originalPriceFromCode;

        public SetItemPriceAction()
        {
            this.DiscountLimit = 0.0m;
        }

        /// <summary>
        /// Gets or sets the alias of the item matched
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "item")]
        [System.Xml.Serialization.XmlAttribute("item")]
        public string Item { get; set; }
        
        /// <summary>
        /// Gets or sets the new price, with or without percentage
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "price")]
        [System.Xml.Serialization.XmlAttribute("price")]
        public string Price { get; set; }

        /// <summary>
        /// Gets or sets the code size to copy the price from.
        /// 
        /// It can be used along with the Price property, where %, - or + can apply the relative price.
        /// For example, to increase by 20% the current price of an item, you can use "120%" in Price and Alias = "promoSize" to the same size product.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "priceFromCode")]
        [System.Xml.Serialization.XmlAttribute("priceFromCode")]
        public string PriceFromCode { get; set; }

        /// <summary>
        /// Gets and sets the discount limitation 
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "discountLimit", IsRequired = false, EmitDefaultValue = false)]
        [System.Xml.Serialization.XmlAttribute("discountLimit")]
        public decimal DiscountLimit { get; set; }

        /// <summary>
        /// Emits one price response per matched piece, each preceded by its split response when
        /// MatchSplitting had to divide a sale line.
        /// </summary>
        internal override IEnumerable<PromotionActionResponse> ApplyAction(InternalState state)
        {
            ItemMatch matchedItems = state.Matches.GetAlias(this.Item);

            if (matchedItems == null)
            {
                throw new UnknownAliasException(this.Item);
            }

            List<PromotionActionResponse> resp = new List<PromotionActionResponse>();

            // price change for each item
            foreach (SingleMatch match in matchedItems.Items)
            {
                SplitItemResponse splitResp;
                var item = state.Matches.MatchSplitting(match, state.RegisterState.Sale, out splitResp);

                if (splitResp != null)
                {
                    resp.Add(splitResp);
                }

                resp.Add(new ActionResponses.SetItemPriceResponse() {
                    Seq = item.Seq,
                    Price = this.Price,
                    PriceFromCode = this.PriceFromCode,
                    DiscountLimit = this.DiscountLimit
                });
            }

            return resp;
        }

        /// <summary>
        /// Caps how far the price may drop: with original 10, new 4 and limit 3, the discount of 6
        /// exceeds 3, so the result is 7.
        /// </summary>
        private decimal LimitDiscount(decimal newPrice, decimal originalPrice)
        {
            // The discount is measured on the raw new price, before it is normalized.
            decimal discountAmount = originalPrice - newPrice;

            // if there is a discount, normalize it
            newPrice = this.NormalizePrice(newPrice);

            // A limit of zero or less means no cap, and a price increase, which gives a negative
            // discount, is never capped.
            if (this.DiscountLimit > 0.0m && discountAmount > this.DiscountLimit)
            {
                newPrice = originalPrice - this.DiscountLimit;
            }

            return newPrice;
        }

        /// <summary>
        /// Decodes Price and PriceFromCode into the cached fields; each call clears them first, so
        /// values from an earlier sale type or configuration do not carry over.
        /// </summary>
        private void ParsePriceAttributes(IPriceRuleConfiguration config, string saleType)
        {
            this._percentage = null;
            this._relativeAmount = null;
            this._basePrice = null;
            this._originalPriceFromCode = null;

            // normalize price using regex, i.e. an optional sign then both decimal and percentage supported for the value
            Match normalizedPrice = Regex.Match(this.Price ?? "", @"^(?<sign>[+-])?(?<value>(0|[1-9]\d*)(\.\d*)?|(\.\d+))(?<percentage>%)?$");
            // True only for a plain absolute price, which then takes precedence over
            // PriceFromCode.
            bool containsPriceDirectives = false;

            // Text that does not match, including empty, null, leading zeros such as "05" or
            // thousands separators, leaves every field null.
            if (normalizedPrice.Success)
            {
                decimal.TryParse(normalizedPrice.Groups["value"].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value);

                if (normalizedPrice.Groups["percentage"].Success)
                {
                    // For example "120%" yields 1.2, and "50%" yields 0.5.
                    this._percentage = value / 100.0m;
                }

                // "-1.50" gives a relative amount of -1.50, while "+10%" sets both the relative
                // amount and the percentage.
                if (normalizedPrice.Groups["sign"].Success)
                {
                    this._relativeAmount = value;

                    if (string.Compare(normalizedPrice.Groups["sign"].Value, "-") == 0)
                    {
                        this._relativeAmount = -this._relativeAmount;
                    }
                }

                // The unsigned number is always kept as the base price, even when a percentage or
                // sign makes it relative.
                this._basePrice = value;
                containsPriceDirectives = (!this._percentage.HasValue && !this._relativeAmount.HasValue);

            }

            // PriceFromCode is used only when Price is relative, a percentage or absent.
            if (!string.IsNullOrEmpty(this.PriceFromCode) && !containsPriceDirectives)
            {
                // A code that does not parse as an integer becomes 0 before the price lookup.
                int.TryParse(this.PriceFromCode, out int priceFromCode);

                // With a relative Price the looked-up price becomes the base for the change;
                // otherwise it becomes the new price itself, and a missing price leaves it null.
                if (this._percentage.HasValue || this._relativeAmount.HasValue)
                {
                    this._originalPriceFromCode = config.GetProductPrice(priceFromCode, saleType);
                }
                else
                {
                    this._basePrice = config.GetProductPrice(priceFromCode, saleType);
                }

            }

        }

        /// <summary>
        /// Only a percentage price counts as a discount; relative and absolute prices do not.
        /// </summary>
        protected override bool IsDiscount()
        {
            return this._percentage.HasValue;
        }

        /// <summary>
        /// Requires a percentage to have been parsed when allowDiscount is true, because reading
        /// Value on a null _percentage throws InvalidOperationException.
        /// </summary>
        protected override decimal GetDiscountedPrice(decimal originalPrice, bool allowDiscount)
        {
            if (!allowDiscount)
            {
                return originalPrice;
            }

            return originalPrice * this._percentage.Value;
        }

        /// <summary>
        /// Computes the price after the action, caps it with DiscountLimit, and reports whether it
        /// is acceptable.
        /// </summary>
        protected override bool ValidateLevelZeroItemPrice(SaleItem item, IPriceRuleConfiguration config, string saleType, out decimal beforeActionPrice, out decimal afterActionPrice)
        {
            beforeActionPrice = item.UnitPrice;
            // When a PriceFromCode price was loaded, the percentage or relative change applies to
            // it, so "120%" of a 5.00 product yields 6.00.
            decimal itemPrice = this._originalPriceFromCode ?? item.UnitPrice;

            // A percentage takes precedence over a sign, so "+10%" multiplies the price by 0.1 and
            // does not add 10.
            if (this._percentage.HasValue)
            {
                afterActionPrice = itemPrice * this._percentage.Value;
            }
            else if (this._relativeAmount.HasValue)
            {
                afterActionPrice = itemPrice + this._relativeAmount.Value;
            }
            else
            {
                // An absolute price, or 0 when neither Price nor PriceFromCode produced a value.
                afterActionPrice = this._basePrice.GetValueOrDefault();
            }

            // check individual item price won't be bigger after promotion.
            afterActionPrice = LimitDiscount(afterActionPrice, item.UnitPrice);

            // The check fails only when the individual promotional price rule is on and the capped
            // price exceeds the current unit price.
            return !config.ApplyIndividualPromotionalPriceRule || afterActionPrice <= item.UnitPrice;
        }

        /// <summary>
        /// Must run before any validation in this class, since every check reads the fields that
        /// this call sets.
        /// </summary>
        internal override void BeforeValidation(IPriceRuleConfiguration config, string saleType)
        {
            this.ParsePriceAttributes(config, saleType);
        }

        /// <summary>
        /// Returns the items under the Item alias for validation, and throws UnknownAliasException
        /// when the alias is unknown.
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
