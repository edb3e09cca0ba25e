/*
 * Computes TC and AC. TC is the count reduced from all cash totals, less the count of manager and
 * crew operations whose net amount is zero, less the overring count passed in. AC is total net
 * sales divided by TC, rounded to two decimal places.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TotalTcAc
	{
		public TotalTcAc(
			int overringTotalCount,
			TotalNetSales totalNetSales,
			ICashTotalsSource cashTotalsSource,
			ICashStatisticsSource cashStatisticsSource)
		{
			var reduceTC = cashTotalsSource
				.CashTotals()
				.Cash()
				.Reduce<TotalTcReduce>();

			var reduceCashStatisticTc = cashStatisticsSource
				.CashStatistics()
				.SaleType()
				.OperationKind()
				.WhereIdIn(OperationKind.MANAGER, OperationKind.CREW)
				.CashTotals()
				.Cash()
				.WhereNetAmountEqualsZero()
				.Reduce<CashStatisticsTc>();

			TC = reduceTC.Value - reduceCashStatisticTc.Value - overringTotalCount;
			// A TC of zero yields an AC of 0 instead of a division by zero; otherwise, for
			// example, 1000 over 300 gives 3.33.
			AC = Math.Round(TC != 0 ? totalNetSales.Amount/TC : decimal.Zero, 2);
		}

		public int TC { get; private set; }
		public decimal AC { get; private set; }
	}
}
