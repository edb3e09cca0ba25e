namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos
{
	public interface IPresetsTableMap : IMapper
	{
	}
}
