/*
 * Configuration section with two time limits in seconds, after which the POS order timer changes
 * color. OrderTaker applies during order entry and Cashiering during tendering. A Store string is
 * described as reserved.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class FrontCounterTimeOver : ConfigurationSectionHolder
	{
		public readonly IntParameter OrderTaker = new IntParameter("OrderTaker", "Defines the time limit, in seconds, before the color of the order timer in the POS panel is changed during the order entry process.");
		public readonly IntParameter Cashiering = new IntParameter("Cashiering", "Defines the time limit, in seconds, before the color of the order timer in the POS panel is changed during the order tendering process");
		public StringParameter Store = new StringParameter("Store", "Is not currently in use. Reserved for future use");

		public FrontCounterTimeOver() : base("FrontCounterTimeOver", "Configuration related to front counter time over")
		{}
	}
}
