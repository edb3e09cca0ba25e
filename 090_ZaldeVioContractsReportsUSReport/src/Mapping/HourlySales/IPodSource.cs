namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.HourlySales
{
	public interface IPodSource : IMapper
	{
	}
}
