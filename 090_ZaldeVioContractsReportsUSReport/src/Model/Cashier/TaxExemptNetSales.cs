/*
 * Derives tax-exempt net sales from totals that are already reduced, taking out tax-exempt cash
 * refunds and the fee and deposit parts of the net amount.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Taken from Cashier Report T1.19
	/// </summary>
	public class TaxExemptNetSales
	{
		public TaxExemptNetSales(
			CashFeeDepositGroupTotals noTaxableOperationKindsTotals,
			decimal netamountCashRefundTaxExempt,
			int netTcCashRefundTaxExempt = 0)
		{
			Quantity = noTaxableOperationKindsTotals.Quantity - netTcCashRefundTaxExempt;
			Amount = noTaxableOperationKindsTotals.NetAmount - netamountCashRefundTaxExempt - noTaxableOperationKindsTotals.FeeAmount - noTaxableOperationKindsTotals.DepositAmount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
