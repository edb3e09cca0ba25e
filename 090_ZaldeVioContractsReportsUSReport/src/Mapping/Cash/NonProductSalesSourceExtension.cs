/*
 * Extension method that starts a NonProductSales mapping; each call builds a separate
 * NonProductSalesMapper around the source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class NonProductSalesSourceExtension
	{
		#region Public methods

		public static INonProductSalesMap NonProductSales( this INonProductSalesSource mapper )
		{
			return new NonProductSalesMapper( mapper );
		}

		#endregion
	}
}
