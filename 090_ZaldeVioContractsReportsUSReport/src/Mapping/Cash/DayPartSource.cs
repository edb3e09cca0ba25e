/*
 * Defines the abstract day part, whose only content is a Name. It also holds three shared
 * instances in DayParts, and DayPartByIdFilter matches their Name against an element's id
 * attribute.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	#region Types

	public abstract class DayPart
	{
		#region CTOR

		protected DayPart()
		{
		}

		#endregion

		#region Public properties

		public abstract string Name { get; }

		#endregion
	}

	#endregion

	#region Contants

	public static class DayParts
	{
		public static readonly DayPart BREAKFAST_MENU = new BreakFastMenu();
		public static readonly DayPart DAY_MENU = new DayMenu();
		public static readonly DayPart BREAKFAST_DAY_MENU = new BreakfastDayMenu();
	}

	#endregion
}
