/*
 * Extension method that starts a CashStatistics mapping; each call builds a separate
 * CashStatisticsMapper around the given source.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public static class CashStatisticsSourceExtension
	{
		#region Public methods

		public static ICashStatisticsMap CashStatistics( this ICashStatisticsSource mapper )
		{
			return new CashStatisticsMapper( mapper );
		}

		#endregion
	}
}
