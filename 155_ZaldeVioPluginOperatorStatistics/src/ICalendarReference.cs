/*
 * Supplies the current date so the clock used for purging can be swapped.
 */
using System;

namespace ZaldeVio.Plugin.OperatorStatistics
{
	public interface ICalendarReference
	{
		DateTime GetCurrentDate ();
	}
}
