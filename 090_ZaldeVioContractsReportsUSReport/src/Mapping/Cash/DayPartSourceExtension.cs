/*
 * Extension method that starts a DayPart mapping by wrapping the source in a DayPartMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class DayPartSourceExtension
	{
		#region Public methods

		public static IDayPartMap DayPart( this IDayPartSource mapper ) => new DayPartMapper( mapper );

		#endregion
	}
}
