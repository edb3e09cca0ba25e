/*
 * Collects take-out tax lines. Cash statistics are narrowed to the take-out and other sale types,
 * and refund, cashless refund and promo operation kinds are dropped. The tax entries of the
 * remaining cash totals are then reduced by TaxReduce into a sequence of Tax values.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TakeoutTaxes : ITaxes
	{
		public TakeoutTaxes(ICashStatisticsSource mapper)
		{
			var reduce =
				mapper
				.CashStatistics()
				.SaleType()
				.OfTypes(SaleType.TAKE_OUT, SaleType.OTHER)
				.OperationKind()
				.WhereIdNotIn(OperationKind.REFUND, OperationKind.CASHLESS_REFUND, OperationKind.PROMO)
				.CashTotals()
				.Cash()
				.Tax()
				.Reduce<TaxReduce>();

			Taxes = reduce.Value;
		}

		public IEnumerable<Tax> Taxes { get; private set; }
	}
}
