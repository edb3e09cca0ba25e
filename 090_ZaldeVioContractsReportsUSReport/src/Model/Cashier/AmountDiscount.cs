/*
 * Computes the discount quantity and amount once, at construction. It narrows the cash statistics
 * by sale type and then by operation kind to DISCOUNT entries only. It then takes their cash
 * totals and reduces them with AmountDiscountReduce.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class AmountDiscount
    {
        public AmountDiscount(ICashStatisticsSource mapper)
        {
            // The filter comes before CashTotals, so only totals under DISCOUNT operations reach
            // the reducer.
            var item = mapper.CashStatistics().SaleType().OperationKind().WhereIdIn(OperationKind.DISCOUNT).CashTotals().Cash().Reduce<AmountDiscountReduce>().Value;
            Quantity = item.Quantity;
            Amount = item.Amount;
        }
        public int Quantity { get; }
        public decimal Amount { get; }
    }
}
