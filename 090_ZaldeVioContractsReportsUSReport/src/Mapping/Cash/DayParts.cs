/*
 * Three concrete day parts, each returning a fixed Name that matches the DayParts field holding
 * it. DayPartByIdFilter compares these Name strings against an id attribute with exact,
 * case-sensitive equality.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	#region TYPES

	public class DayMenu : DayPart
	{
		#region CTOR

		public DayMenu()
			: base()
		{
		}

		#endregion

		#region Overrides of DayPart

		/// <summary>
		/// Changing this text changes which DayPart elements a DAY_MENU filter keeps.
		/// </summary>
		public override string Name => "DAY_MENU";

		#endregion
	}

	public class BreakFastMenu : DayPart
	{
		#region CTOR

		public BreakFastMenu()
			: base()
		{
		}

		#endregion

		#region Overrides of DayPart

		public override string Name => "BREAKFAST_MENU";

		#endregion
	}

	public class BreakfastDayMenu : DayPart
	{
		#region CTOR

		public BreakfastDayMenu()
			: base()
		{
		}

		#endregion

		#region Overrides of DayPart

		public override string Name => "BREAKFAST_DAY_MENU";

		#endregion
	}

	#endregion
}
