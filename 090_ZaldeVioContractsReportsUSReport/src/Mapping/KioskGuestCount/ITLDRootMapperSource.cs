namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount
{
	public interface ITLDRootMapperSource : IMapper
	{
	}
}
