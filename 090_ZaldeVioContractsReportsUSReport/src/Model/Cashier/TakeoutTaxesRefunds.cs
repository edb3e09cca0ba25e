/*
 * Collects the tax lines of take-out refunds. Only the take-out sale type and the refund operation
 * kind pass. The cash totals' tax entries are then reduced by TaxReduce into Tax values.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	public class TakeoutTaxesRefunds : ITaxesRefunds
	{
		public TakeoutTaxesRefunds(ICashStatisticsSource mapper)
		{
			var reduceRefund =
				mapper
				.CashStatistics()
				.SaleType()
				.WhereNameEquals(SaleType.TAKE_OUT)
				.OperationKind()
				.WhereIdIn(OperationKind.REFUND)
				.WhereSubTypeIdIn(default(OperationKindSubType))
				.CashTotals()
				.Cash()
				.Tax()
				.Reduce<TaxReduce>();

			Taxes = reduceRefund.Value;
		}

		public IEnumerable<Tax> Taxes { get; private set; }
	}
}
