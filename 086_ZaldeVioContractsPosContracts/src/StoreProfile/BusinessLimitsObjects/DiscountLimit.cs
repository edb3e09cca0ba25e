/*
 * Configuration section capping discounts per sale by total amount (decimal) and by count (int)
 * before manager authorization is requested. ByPassLimit.IndividualDiscountAmount separately
 * decides whether a manager may bypass a single discount's amount limit.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class DiscountLimit : ConfigurationSectionHolder
	{
		public readonly DecimalParameter Amount = new DecimalParameter("Amount", "Defines the maximum discount amount that can be applied in a sale without requesting the manager authorization");
		public readonly IntParameter Quantity = new IntParameter("Quantity","Defines the maximum quantity of discounts that can be applied in a sale without requesting the manager authorization");

		public DiscountLimit() : base("DiscountLimit","Defines the maximum quantity or amount of discounts that can be applied in a sale without requesting the manager authorization")
		{}
	}
}
