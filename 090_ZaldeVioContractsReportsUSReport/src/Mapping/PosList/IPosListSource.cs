namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.PosList
{
	public interface IPosListSource : IMapper
	{
	}
}
