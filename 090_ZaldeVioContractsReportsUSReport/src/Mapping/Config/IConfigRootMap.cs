namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config
{
	public interface IConfigRootMap : ICustomDataSource
	{
	}
}
