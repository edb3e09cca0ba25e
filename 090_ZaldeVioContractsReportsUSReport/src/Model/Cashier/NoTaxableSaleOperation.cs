/*
 * Collects cash totals for every operation kind except SALE that carries the NO_TAX subtype, using
 * WhereIdNotIn. It keeps the full CashFeeDepositGroupTotals returned by
 * CashFeeDepositAmountGroupReduce.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NoTaxableSaleOperation {
        public CashFeeDepositGroupTotals Totals {
            get;
        }

        public NoTaxableSaleOperation (ICashStatisticsSource mapper) {
            // The result exposes NetAmount, FeeAmount, DepositAmount and Quantity, the same fields
            // NoTaxNetSales reads from its first parameter.
            Totals = mapper.CashStatistics ().SaleType ().OperationKind ()
                .WhereIdNotIn (OperationKind.SALE).WhereSubTypeIdIn (OperationKindSubType.NO_TAX)
                .CashTotals ().Cash ().Reduce<CashFeeDepositAmountGroupReduce> ().Value;
        }
    }
}
