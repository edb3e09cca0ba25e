/*
 * Builds a quantity and amount pair from cash statistics. The chain goes sale type, then operation
 * kind filtered to OperationKind.MANAGER, then cash totals, and CashierMealDiscountReduce folds
 * them into one result.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class ManagerMealDiscount {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        public ManagerMealDiscount (ICashStatisticsSource mapper) {
            var managerMealDiscount = mapper.CashStatistics ().SaleType ()
                .OperationKind ().WhereIdIn (OperationKind.MANAGER).CashTotals ().Cash ()
                .Reduce<CashierMealDiscountReduce> ().Value;
            // Both properties are copied from the same reduced value, so they always describe the
            // same filtered set of totals.
            Quantity = managerMealDiscount.Quantity;
            Amount = managerMealDiscount.Amount;
        }
    }
}
