namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash
{
	public interface IOperatorSessionMap : ICashDetailsSource, ICashStatisticsSource, ICashTotalsSource, IProductSource, IReadingsSource
	{
	}
}
