namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.OpenOrders
{
	public interface IOrdersMap : IViewSource
	{
	}
}
