/*
 * Gathers tax-exempt sales. Cash statistics are narrowed to the sale operation kind with the
 * tax-exempt subtype, and the cash totals are reduced into a group of quantity, net, fee and
 * deposit amounts. The group is exposed whole as Totals, in the shape that TaxExemptNetSales takes
 * as its first argument.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Tax Exempt Net Sales are taken from the Cashier Report A2
	/// </summary>
	public class TaxExemptSale
	{
		public TaxExemptSale(ICashStatisticsSource mapper)
		{
			var reduce =
				mapper
				.CashStatistics()
				.SaleType()
				.OperationKind()
				.WhereIdIn(OperationKind.SALE)
				.WhereSubTypeIdIn(OperationKindSubType.TAX_EXEMPT)
				.CashTotals()
				.Cash()
				.Reduce<CashFeeDepositAmountGroupReduce>();

			Totals = reduce.Value;
		}

		public CashFeeDepositGroupTotals Totals { get; private set; }
	}
}
