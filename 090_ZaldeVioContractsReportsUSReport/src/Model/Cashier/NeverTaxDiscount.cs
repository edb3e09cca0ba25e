/*
 * Yields the discount amount for the never-tax subtype. Cash statistics are filtered to
 * OperationKind.DISCOUNT and OperationKindSubType.NEVER_TAX and reduced by
 * CashFeeDepositAmountGroupReduce, then fee and deposit are subtracted from the net amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NeverTaxDiscount {
        public decimal Amount {
            get;
        }

        public NeverTaxDiscount (ICashStatisticsSource mapper) {
            var cashFeeDepositGroupTotals = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.DISCOUNT)
                .WhereSubTypeIdIn (OperationKindSubType.NEVER_TAX).CashTotals ().Cash ()
                .Reduce<CashFeeDepositAmountGroupReduce> ().Value;
            // For example, net 20.00, fee 0.50 and deposit 1.50 give 18.00. NonTaxableSales adds
            // this Amount back into its total, so its sign flows straight through.
            Amount = cashFeeDepositGroupTotals.NetAmount - cashFeeDepositGroupTotals.FeeAmount -
                cashFeeDepositGroupTotals.DepositAmount;
        }
    }
}
