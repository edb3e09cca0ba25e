namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders
{
	public interface IViewSource : IMapper
	{
	}
}
