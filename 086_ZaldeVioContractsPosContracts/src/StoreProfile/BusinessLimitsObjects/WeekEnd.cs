/*
 * Configuration section wrapping its own BreakfastDay for weekend breakfast times, registered
 * under the name WeekEnd.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class WeekEnd : ConfigurationSectionHolder
	{
		public BreakfastDay BreakfastDay = new BreakfastDay();

		public WeekEnd() : base("WeekEnd", "WeekDay to define breakfast start/stop time")
		{}
	}
}
