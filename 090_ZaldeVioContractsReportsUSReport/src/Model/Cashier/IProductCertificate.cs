namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Quantity and amount of product certificates sold or refunded.
	/// </summary>
	public interface IProductCertificate : IProductCertificateQuantity, IProductCertificateAmount
	{
	}
}
