/*
 * Measures tax-exempt discounts with no sale type filter. Cash statistics are narrowed to the
 * discount operation kind with the tax-exempt subtype. The cash totals are then reduced into a
 * group that holds quantity, net, fee and deposit amounts.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
	/// <summary>
	/// Taken from Cashier Report A2
	/// </summary>
	public class TaxExemptDiscount
	{
		public TaxExemptDiscount(ICashStatisticsSource mapper)
		{
			var reduce =
				mapper
				.CashStatistics()
				.SaleType()
				.OperationKind()
				.WhereIdIn(OperationKind.DISCOUNT)
				.WhereSubTypeIdIn(OperationKindSubType.TAX_EXEMPT)
				.CashTotals()
				.Cash()
				.Reduce<CashFeeDepositAmountGroupReduce>();

			Quantity = reduce.Value.Quantity;
			// Fee and deposit are removed from the net amount; for example, net 20.00, fee 1.00
			// and deposit 0.50 give 18.50.
			Amount = reduce.Value.NetAmount - reduce.Value.FeeAmount - reduce.Value.DepositAmount;
		}

		public int Quantity { get; private set; }
		public decimal Amount { get; private set; }
	}
}
