namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
	public interface ITimePunchRootMap : IUserSource
	{
	}
}
