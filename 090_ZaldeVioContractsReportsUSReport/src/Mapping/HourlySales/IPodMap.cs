namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales
{
	public interface IPodMap : IStoreTotalSource
	{
	}
}
