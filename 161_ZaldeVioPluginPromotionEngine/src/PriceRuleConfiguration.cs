/*
 * Adapts the Config section to the IPriceRuleConfiguration interface the promotion engine
 * consumes, and adds a price lookup backed by the products database. The constructor takes a
 * one-time copy of every setting, so later edits to the Config are not seen through this object.
 * GetProductPrice returns null rather than throwing when no matching price can be read.
 */
using System;
using System.Globalization;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using PromotionEngine.Core;

namespace ZaldeVio.Plugin.PromotionEngine
{
	/// <summary>
	/// Configuration for PriceProcessor
	/// </summary>
	internal class PriceRuleConfiguration
        : IPriceRuleConfiguration
     {
		private readonly IProductsDb _productsDb;

		/// <summary>
		/// Both dependencies are required and are checked before any value is copied, so a null
		/// argument throws ArgumentNullException and the object is never half built.
		/// </summary>
		public PriceRuleConfiguration(Config config, IProductsDb productsDb)
		{
			if (config == null)
			{
				throw new ArgumentNullException("config");
			}

			if (productsDb == null)
			{
				throw new ArgumentNullException("productsDb");
			}

            _productsDb = productsDb;
            // The bool and string values are copied into plain auto-properties. From here on they
            // are independent of Config, and because they have setters they can be changed on this
            // instance.
            AllowDiscountForNonCostInclusiveChoices = config.AllowDiscountForNonCostInclusiveChoices.Value;
            AllowDiscountForVmUpcharge = config.AllowDiscountForVmUpcharge.Value;
            AllowDiscountsForCanAdd = config.AllowDiscountsForCanAdd.Value;
            AllowDiscountsForExtra = config.AllowDiscountsForExtra.Value;
            EnablePromotionalDiscountsforChoices = config.EnablePromotionalDiscountsforChoices.Value;
            EnableNonCostInclusiveChoiceChargeWhenPromo = config.EnableNonCostInclusiveChoiceChargeWhenPromo.Value;
            EnableExtraChargeWhenOtherPromotional = config.EnableExtraChargeWhenOtherPromotional.Value;
            EnableCanAddChargeWhenOtherPromotional = config.EnableCanAddChargeWhenOtherPromotional.Value;
            EnableChargeForUpchargeWhenOtherPromotional = config.EnableChargeForUpchargeWhenOtherPromotional.Value;
            EnableChargeNonCostInclusiveChoicesWhenOtherPromotional = config.EnableChargeNonCostInclusiveChoicesWhenOtherPromotional.Value;
            ApplyTotalPromotionalPriceRule = config.ApplyTotalPromotionalPriceRule.Value;
            ApplyIndividualPromotionalPriceRule = config.ApplyIndividualPromotionalPriceRule.Value;
            PromoWhenFree = config.PromoWhenFree.Value;
        }
        #region IPriceRuleConfiguration

		public bool AllowDiscountForNonCostInclusiveChoices { get; set; }
		public bool AllowDiscountForVmUpcharge { get; set; }
		public bool AllowDiscountsForCanAdd { get; set; }
		public bool AllowDiscountsForExtra { get; set; }
		public bool EnablePromotionalDiscountsforChoices { get; set; }
		public bool EnableNonCostInclusiveChoiceChargeWhenPromo { get; set; }
		public bool EnableExtraChargeWhenOtherPromotional { get; set; }
		public bool EnableCanAddChargeWhenOtherPromotional { get; set; }
		public bool EnableChargeForUpchargeWhenOtherPromotional { get; set; }
		public bool EnableChargeNonCostInclusiveChoicesWhenOtherPromotional { get; set; }

		public bool ApplyTotalPromotionalPriceRule { get; set; }
		public bool ApplyIndividualPromotionalPriceRule { get; set; }
		public string PromoWhenFree { get; set; }
        #endregion IPriceRuleConfiguration

        /// <summary>
        /// Get the product price
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="saleType"></param>
        /// <returns></returns>
        public decimal? GetProductPrice(int productCode, string saleType)
		{
		    // The load runs outside the try block, so an exception thrown by LoadProductByCode
		    // itself reaches the caller instead of becoming null.
		    var product = _productsDb.LoadProductByCode(productCode);
		    try
		    {
		        // Picks the first price whose PriceCode, turned into a string, equals saleType
		        // ignoring case with invariant culture. For example, saleType "takeout" matches a
		        // code that prints as "TAKEOUT". If two prices match, the earlier one in Prices
		        // wins.
		        return
		product.Prices.First(p => string.Compare(saleType, p.PriceCode.ToString(), true, CultureInfo.InvariantCulture) == 0)
				    .Price;
		    }
		    catch (Exception)
		    {
		        // Reached when First finds no match (InvalidOperationException), or when a null
		        // product or Prices collection throws. A null saleType never compares equal to a
		        // non-null code string, so it also ends here and gives null.
		        return null;
		    }
		}
    }
}
