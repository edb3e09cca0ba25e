/*
 * Exported default clock returning DateTime.Today, the local date at midnight, for purge cutoffs.
 */
using System;
using System.ComponentModel.Composition;

namespace ZaldeVio.Plugin.OperatorStatistics.Util
{
	[Export(typeof(ICalendarReference))]
	public class DefaultCalendarReference : ICalendarReference
	{
		DateTime ICalendarReference.GetCurrentDate ()
		{
			return DateTime.Today;
		}
	}
}
