namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Quantity and amount of product cards sold or refunded.
	/// </summary>
	public interface IProductCard : IProductCardQuantity, IProductCardAmount
	{
	}
}
