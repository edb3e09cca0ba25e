/*
 * Counts and totals never-tax refunds. Cash statistics are filtered to OperationKind.REFUND and
 * OperationKindSubType.NEVER_TAX, and NetAmountReduce turns the cash totals into one quantity and
 * amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NeverTaxRefund {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        public NeverTaxRefund (ICashStatisticsSource mapper) {
            var netAmountReduce = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.REFUND)
                .WhereSubTypeIdIn (OperationKindSubType.NEVER_TAX).CashTotals ().Cash ()
                .Reduce<NetAmountReduce> ().Value;
            // NonTaxableSales subtracts this Amount from its total, so a larger refund lowers the
            // non-taxable figure by the same value.
            Quantity = netAmountReduce.Quantity;
            Amount = netAmountReduce.Amount;
        }
    }
}
