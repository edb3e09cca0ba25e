/*
 * Explicit product codes 936 and 937 for two gift certificate products.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.ProductMix
{
	public enum GiftCertificateProductCodes
	{
		GIFT_CERT_1_CODE = 936,
		GIFT_CERT_5_CODE = 937
	}
}
