/*
 * Yields the crew amount for the never-tax subtype. Cash statistics are narrowed to
 * OperationKind.CREW and OperationKindSubType.NEVER_TAX and reduced by
 * CashFeeDepositAmountGroupReduce, then fee and deposit are taken off the net amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NeverTaxCrew {
        public decimal Amount {
            get;
        }

        public NeverTaxCrew (ICashStatisticsSource mapper) {
            var cashFeeDepositGroupTotals = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.CREW)
                .WhereSubTypeIdIn (OperationKindSubType.NEVER_TAX).CashTotals ().Cash ()
                .Reduce<CashFeeDepositAmountGroupReduce> ().Value;
            // For example, net 50.00, fee 2.00 and deposit 3.00 give 45.00; the result goes
            // negative if fee plus deposit exceed net.
            Amount = cashFeeDepositGroupTotals.NetAmount - cashFeeDepositGroupTotals.FeeAmount -
                cashFeeDepositGroupTotals.DepositAmount;
        }
    }
}
