namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch
{
	public interface IUserSource : IMapper
	{
	}
}
