/*
 * Configuration section with two integer caps: how many reductions and how many promo operations
 * one operator may perform per business day without authorization. The DailyLimitExclusions list
 * in BusinessLimits names ids exempt from these checks.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class CrewLimit : ConfigurationSectionHolder
	{
		public readonly IntParameter TredDaily = new IntParameter("TredDaily", "Defines the maximum number of reductions that an operator can perform during a business day with no need of authorization");
		public readonly IntParameter PromoDaily = new IntParameter("PromoDaily", "Defines the maximum number of promo operations that an operator can perform during a business day with no need of authorization");

		public CrewLimit() : base("CrewLimit", "Defines the maximum number of deductions or promo operations that an operator can perform during a business day with no need of authorization")
		{ }
	}
}
