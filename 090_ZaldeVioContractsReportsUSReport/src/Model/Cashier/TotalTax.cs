/*
 * Total tax is the eat-in tax amount plus the take-out net sales tax amount.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalTax
	{
		public TotalTax(EatInTakeOutNetSales eatIn, TakeOutNetSalesTotals takeoutNetSales)
		{
			Amount = eatIn.TaxAmount + takeoutNetSales.TaxAmount;
		}

		public decimal Amount { get; private set; }
	}
}
