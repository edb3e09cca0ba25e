namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos
{
	public interface IPresetsTableSource : IMapper
	{
	}
}
