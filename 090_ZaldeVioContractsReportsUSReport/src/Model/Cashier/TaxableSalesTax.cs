/*
 * Derives taxable sales tax by taking the total cash tax amount and subtracting the deposit tax
 * and the total fee tax.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TaxableSalesTax
	{
		public TaxableSalesTax(
			TotalCash totalTaxAmount,
			DepositCashTotalsAmount depositCashTotalsAmount,
			TotalFeeTax totalFeeTax)
		{
			Amount = totalTaxAmount.TaxAmount
						- depositCashTotalsAmount.Value.Tax
						- totalFeeTax.Amount;
		}

		public decimal Amount { get; private set; }
	}
}
