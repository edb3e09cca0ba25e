/*
 * Counts and sums tax-exempt refunds with no sale type filter. Cash statistics are narrowed to the
 * refund operation kind and the tax-exempt subtype, and the cash totals are reduced by
 * NetAmountReduce into a quantity and an amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TaxExemptRefund
	{
		public TaxExemptRefund(ICashStatisticsSource mapper)
		{
			var reduce =
				mapper
				.CashStatistics()
				.SaleType()
				.OperationKind()
				.WhereIdIn(OperationKind.REFUND)
				.WhereSubTypeIdIn(OperationKindSubType.TAX_EXEMPT)
				.CashTotals()
				.Cash()
				.Reduce<NetAmountReduce>();

			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
