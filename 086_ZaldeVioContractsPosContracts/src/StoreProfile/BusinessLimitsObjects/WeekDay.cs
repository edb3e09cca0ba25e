/*
 * Configuration section wrapping one BreakfastDay, which sets breakfast start and stop times for
 * weekdays.
 */
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Contracts.PosContracts.StoreProfile.BusinessLimitsObjects
{
	public class WeekDay : ConfigurationSectionHolder
	{
		public BreakfastDay BreakfastDay = new BreakfastDay();
		public WeekDay() : base("WeekDay", "WeekDay to define breakfast start/stop time")
		{}
	}
}
