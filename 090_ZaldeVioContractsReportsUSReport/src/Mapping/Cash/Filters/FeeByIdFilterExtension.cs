/*
 * Extension method that narrows a fee mapping to elements with listed integer ids.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class FeeByIdFilterExtension
	{
		#region Public methods

		public static IFeeMap WhereIdIn( this IFeeMap mapper, params int[] ids )
		{
			return new FeeByIdFilter(mapper, ids);
		}

		#endregion
	}
}
