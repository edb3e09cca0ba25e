/*
 * Single-entry configuration section holding one Id to exempt from the daily reduction and promo
 * limits. BusinessLimits keeps these entries in a list section.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class DailyLimitExclusion : ConfigurationSectionHolder
	{
		public readonly StringParameter Id = new StringParameter("Id", "ID that is excluded from the daily operation (reduction and promo) validation");

		public DailyLimitExclusion() : base("DailyLimitExclusion", "ID that is excluded from the daily operation (reduction and promo) validation")
		{
		}
	}
}
