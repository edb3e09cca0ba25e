/*
 * Exposes a single read-only decimal amount for product cards.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IProductCardAmount
	{
		decimal Amount { get; }
	}
}
