/*
 * Derives total net sales from the net amount of total cash by subtracting deposits, fees, gift
 * certificates sold and gift cards sold.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalNetSales
	{
		public TotalNetSales(
			TotalCash totalCash,
			DepositCashTotalsAmount totalDeposit,
			FeeCashTotalsAmount feeCashTotalsPos,
			IGiftCertificatesSold giftCertificatesSold,
			GiftCardsSold giftCardsSold)
		{
			Amount = totalCash.NetAmount
					- totalDeposit.Value.Amount
					- feeCashTotalsPos.Amount
					- giftCertificatesSold.Amount
					- giftCardsSold.Amount;
		}

		public decimal Amount { get; private set; }
	}
}
