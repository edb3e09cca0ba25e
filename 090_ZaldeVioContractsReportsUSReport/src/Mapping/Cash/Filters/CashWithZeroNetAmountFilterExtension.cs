/*
 * Extension method that chains a zero-netAmount filter onto a cash mapping and returns the
 * filtered ICashMap.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters
{
	public static class CashWithZeroNetAmountFilterExtension
	{
		#region Public methods

		public static ICashMap WhereNetAmountEqualsZero(this ICashMap mapper)
		{
			return new CashWithZeroNetAmountFilter(mapper);
		}

		#endregion
	}
}
