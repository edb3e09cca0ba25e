/*
 * Nets gift card sales against refunds field by field, e.g. sales of 5 for 50 and refunds of 1 for
 * 10 give 4 for 40.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class GiftCardsSold
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public GiftCardsSold(GiftCardSales giftCardSales, GiftCardRefunds giftCardRefunds)
        {
            Quantity = giftCardSales.Quantity - giftCardRefunds.Quantity;
            Amount = giftCardSales.Amount - giftCardRefunds.Amount;
        }
    }
}
