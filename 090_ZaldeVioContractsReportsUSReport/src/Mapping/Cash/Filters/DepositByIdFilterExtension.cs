/*
 * Extension method that narrows a deposit mapping to elements whose integer id is listed.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class DepositByIdFilterExtension
	{
		#region Public methods

		public static IDepositMap WhereIdIn(this IDepositMap mapper, params int[] ids)
		{
			return new DepositByIdFilter(mapper, ids);
		}

		#endregion
	}
}
