namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos
{
	public interface ISosRootMap : IDayPartitioningSource, IPresetsTableSource, IStoreTotalsSource
	{
	}
}
