using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public interface ICustomDataMap : IDayPartitioningSource, IPosNGAliveSource, IStoreTotalsSource
	{
	}
}
