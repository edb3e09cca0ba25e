namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View
{
	public interface ISavingsMap : IMapper
	{
	}
}
