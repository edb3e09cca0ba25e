/*
 * Totals the crew-operation cash entries into a quantity and an amount. CashierMealDiscountReduce
 * folds the filtered cash totals into one result, which the constructor then unpacks.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class EmployeeMealDiscount
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public EmployeeMealDiscount(ICashStatisticsSource mapper)
        {
            var employeeMealDiscount = mapper
                .CashStatistics()
                .SaleType()
                .OperationKind()
                .WhereIdIn(OperationKind.CREW)
                .CashTotals()
                .Cash()
                .Reduce<CashierMealDiscountReduce>()
                .Value;

            Quantity = employeeMealDiscount.Quantity;
            Amount = employeeMealDiscount.Amount;
        }
    }
}
