/*
 * Derives gross sales from the readings difference by subtracting overrings, cash and cashless
 * refunds, other receipts, and the net gift certificates and gift cards sold.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GrossSales
    {
        public decimal Total { get; }

        public GrossSales(IReadings readings, Overrings overrings, CashRefunds cashRefunds, CashlessRefunds cashlessRefunds, OtherReceipts otherReceipts, IGiftCertificatesSold giftCertificatesSold, GiftCardsSold giftCardsSold)
        {
            Total = readings.Difference - overrings.Amount - cashRefunds.Amount - cashlessRefunds.Amount - otherReceipts.Amount - giftCertificatesSold.Amount - giftCardsSold.Amount;
        }
    }
}
