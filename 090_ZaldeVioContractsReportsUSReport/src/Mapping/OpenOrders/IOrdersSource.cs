namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders
{
	public interface IOrdersSource : IMapper
	{
	}
}
