/*
 * Keeps the whole CashFeeDepositGroupTotals for never-tax sale operations rather than a single
 * number. This lets a caller apply its own arithmetic to the net, fee, deposit and quantity
 * fields.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NeverTaxSales {
        public CashFeeDepositGroupTotals Totals {
            get;
        }

        public NeverTaxSales (ICashStatisticsSource mapper) {
            // Filter order is sale type, then operation kind SALE, then subtype NEVER_TAX, then
            // cash totals.
            Totals = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.SALE)
                .WhereSubTypeIdIn (OperationKindSubType.NEVER_TAX).CashTotals ().Cash ()
                .Reduce<CashFeeDepositAmountGroupReduce> ().Value;
        }
    }
}
