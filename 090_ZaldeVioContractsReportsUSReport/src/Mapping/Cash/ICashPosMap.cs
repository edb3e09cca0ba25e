namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface ICashPosMap : ICashDetailsSource, ICashStatisticsSource, ICashTotalsSource, IPosMap, IReadingsSource
	{
	}
}
