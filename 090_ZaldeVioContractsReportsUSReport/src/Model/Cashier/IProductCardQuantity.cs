/*
 * Exposes a single read-only integer quantity for product cards.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IProductCardQuantity
	{
		int Quantity { get; }
	}
}
