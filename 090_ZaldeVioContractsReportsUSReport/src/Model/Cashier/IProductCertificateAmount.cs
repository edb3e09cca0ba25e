/*
 * Exposes a single read-only decimal amount for product certificates.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IProductCertificateAmount
	{
		decimal Amount { get; }
	}
}
