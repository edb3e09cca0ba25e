/*
 * Exposes a single read-only integer quantity for product certificates.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public interface IProductCertificateQuantity
	{
		int Quantity { get; }
	}
}
