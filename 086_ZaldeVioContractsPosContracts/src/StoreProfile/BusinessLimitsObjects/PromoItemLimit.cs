/*
 * Configuration section capping, per order, how many items and what total amount may be promoted
 * through the PROMO ITEM option without extra authority. BusinessLimits.PromoValidationMode sets
 * the promo behavior regarding these limits. ByPassLimit.PromoPerItemQuantity decides whether a
 * manager may bypass the quantity.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class PromoItemLimit : ConfigurationSectionHolder
	{
		public readonly IntParameter Quantity = new IntParameter("Quantity", "Defines the maximum number of items that can be promoted using the PROMO ITEM menu option, per order, without authority restriction (for instance, manager authorization)");
		public readonly DecimalParameter Amount = new DecimalParameter("Amount", "Defines the maximum amount (in native currency) of items that can be promoted using the PROMO ITEM menu option, per order, without authority restriction (for instance, manager authorization)");

		public PromoItemLimit() : base("PromoItemLimit","Defines the max quantity and amount that can be promoted using PROMO ITEM")
		{}
	}
}
