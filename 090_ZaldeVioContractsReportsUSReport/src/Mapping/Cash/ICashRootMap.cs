namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ICashRootMap : ICashPosSource, ICashStatisticsSource, ICashTotalsSource
	{
	}
}
