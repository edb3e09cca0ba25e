using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales
{
	public interface IHourlySalesRootMap : ICashPosSource, IDayPartitioningSource, IPodSource, IStoreTotalSource
	{
	}
}
