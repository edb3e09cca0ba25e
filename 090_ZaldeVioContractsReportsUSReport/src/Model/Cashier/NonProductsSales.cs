/*
 * Reads the non-product sales cash totals and reduces them with NetAmountReduce into a quantity
 * and amount. Unlike the operation-kind classes, it takes an ICashTotalsSource and applies no
 * filter.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NonProductsSales {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        public NonProductsSales (ICashTotalsSource mapper) {
            var netAmountReduce = mapper.CashTotals ().NonProductSales ().Cash ().Reduce<NetAmountReduce> ().Value;
            Quantity = netAmountReduce.Quantity;
            Amount = netAmountReduce.Amount;
        }
    }
}
