/*
 * Extension method that starts a CashTotals mapping by wrapping the source in a CashTotalsMapper.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashTotalsSourceExtension
	{
		#region Public methods

		public static ICashTotalsMap CashTotals( this ICashTotalsSource mapper ) => new CashTotalsMapper( mapper );

		#endregion
	}
}
