/*
 * Yields the manager amount for the never-tax subtype. Cash statistics are filtered to
 * OperationKind.MANAGER and OperationKindSubType.NEVER_TAX, reduced by
 * CashFeeDepositAmountGroupReduce, and fee and deposit are removed from net.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NeverTaxManager {
        public decimal Amount {
            get;
        }

        public NeverTaxManager (ICashStatisticsSource mapper) {
            var cashFeeDepositGroupTotals = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.MANAGER)
                .WhereSubTypeIdIn (OperationKindSubType.NEVER_TAX).CashTotals ().Cash ()
                .Reduce<CashFeeDepositAmountGroupReduce> ().Value;
            // The formula matches the crew and discount variants, and only the operation kind
            // filter differs, so keeping them consistent means editing all three; NonTaxableSales
            // adds this Amount.
            Amount = cashFeeDepositGroupTotals.NetAmount - cashFeeDepositGroupTotals.FeeAmount -
                cashFeeDepositGroupTotals.DepositAmount;
        }
    }
}
