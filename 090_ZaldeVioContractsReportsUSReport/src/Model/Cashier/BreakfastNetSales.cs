/*
 * Computes breakfast quantity and net amount once, at construction. It narrows the cash statistics
 * by sale type to the BREAKFAST_MENU day part, then reduces their cash totals with
 * QuantityNetAmountReduce. Afterwards the values never change.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class BreakfastNetSales
    {
        public BreakfastNetSales(ICashStatisticsSource mapper)
        {
            var item = mapper.CashStatistics().SaleType().DayPart().WhereIdIn(DayParts.BREAKFAST_MENU).CashTotals().Cash().Reduce<QuantityNetAmountReduce>().Value;
            Quantity = item.Quantity;
            Amount = item.Amount;
        }
        public int Quantity { get; }
        public decimal Amount { get; }
    }
}
