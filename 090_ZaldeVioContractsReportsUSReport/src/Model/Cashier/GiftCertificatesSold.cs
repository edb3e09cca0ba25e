/*
 * Nets gift certificate sales against refunds into a quantity and an amount for
 * IGiftCertificatesSold, e.g. 10 sold for 100 and 2 refunded for 20 give 8 for 80.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public sealed class GiftCertificatesSold : IGiftCertificatesSold
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public GiftCertificatesSold(GiftCertificateSales giftCertificateSales, GiftCertificateRefunds giftCertificateRefunds)
        {
            Quantity = giftCertificateSales.Quantity - giftCertificateRefunds.Quantity;
            Amount = giftCertificateSales.Amount - giftCertificateRefunds.Amount;
        }
    }
}
