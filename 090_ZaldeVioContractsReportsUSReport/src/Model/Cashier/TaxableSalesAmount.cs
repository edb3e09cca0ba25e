/*
 * Taxable sales equal total net sales less the non-taxable and no-tax sales amounts; for example,
 * 100 − 10 − 5 gives 85.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TaxableSalesAmount
	{
		public TaxableSalesAmount(
			TotalNetSales totalNetSales,
			NonTaxableSales nonTaxableSales,
			NoTaxSales noTaxSales)
		{
			Amount = totalNetSales.Amount - nonTaxableSales.Amount - noTaxSales.Amount;
		}

		public decimal Amount { get; protected set; }
	}
}
