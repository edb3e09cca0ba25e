/*
 * Sums breakfast quantity and amount from the cash statistics. The constructor walks the mapper
 * from cash statistics through sale type and day part, keeps only the two breakfast day-part ids,
 * and reduces the matching cash totals.
 */
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using CashStatisticsSource = ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.ICashStatisticsSource;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class Breakfast
	{
		public int Quantity { get; }

		public decimal Amount { get; }

		public Breakfast(CashStatisticsSource mapper)
		{
			var handlers = mapper
				.CashStatistics()
				.SaleType()
				.DayPart()
				.WhereIdIn(
					DayParts.BREAKFAST_MENU,
					DayParts.BREAKFAST_DAY_MENU
					)
				.CashTotals()
				.Cash()
				.Reduce<BreakfastAmountReduce>()
					.Value;

			// Both values come from one reduction result, so they describe the same set of cash
			// entries.
			Quantity = handlers.Quantity;
			Amount = handlers.Amount;
		}
	}
}
