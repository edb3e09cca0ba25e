/*
 * Extension method that starts a Fees mapping by wrapping the source in a FeesMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class FeesSourceExtension
	{
		#region Public methods

		public static IFeesMap Fees( this IFeesSource mapper ) => new FeesMapper( mapper );

		#endregion
	}
}
