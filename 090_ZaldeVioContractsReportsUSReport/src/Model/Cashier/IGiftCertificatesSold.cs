/*
 * Read-only pairing of a decimal amount and an integer quantity for certificates sold.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IGiftCertificatesSold
	{
		decimal Amount { get; }

		int Quantity { get; }
	}
}
