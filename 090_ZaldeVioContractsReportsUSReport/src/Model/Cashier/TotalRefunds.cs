/*
 * Counts and sums all refunds with no sale type or subtype filter. Cash statistics are narrowed to
 * the refund operation kind, and the cash totals are reduced by TotalAmountReduce into a quantity
 * and an amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalRefunds
	{
		public TotalRefunds(ICashStatisticsSource mapper)
		{
			var reduce =
				mapper
				.CashStatistics()
				.SaleType()
				.OperationKind()
				.WhereIdIn(OperationKind.REFUND)
				.CashTotals()
				.Cash()
				.Reduce<TotalAmountReduce>();

			Quantity = reduce.Value.Quantity;
			Amount = reduce.Value.Amount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
