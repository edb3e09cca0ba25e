/*
 * Extension method that narrows a day-part mapping to the listed DayPart values, matched by Name.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class DayPartByIdFilterExtension
	{
		#region Public methods

		public static IDayPartMap WhereIdIn( this IDayPartMap mapper, params DayPart[] ids )
		{
			return new DayPartByIdFilter(mapper, ids);
		}

		#endregion
	}
}
