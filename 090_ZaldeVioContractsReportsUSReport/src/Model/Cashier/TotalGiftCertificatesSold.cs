/*
 * Combines the one-dollar and five-dollar gift certificate sales into one figure by adding their
 * quantities and amounts; for example, 3 and 2 certificates give 5.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalGiftCertificatesSold : IGiftCertificatesSold
	{
		public TotalGiftCertificatesSold(
			GiftCertificatesSold oneDollarGiftCertificatesSold,
			GiftCertificatesSold fiveDollarGiftCertificatesSold)
		{
			Quantity = oneDollarGiftCertificatesSold.Quantity + fiveDollarGiftCertificatesSold.Quantity;
			Amount = oneDollarGiftCertificatesSold.Amount + fiveDollarGiftCertificatesSold.Amount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
