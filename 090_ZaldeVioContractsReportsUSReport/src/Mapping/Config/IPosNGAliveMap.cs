namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public interface IPosNGAliveMap : IMapper
	{
	}
}
