/*
 * Reads the cashless refund quantity and amount. It narrows the cash statistics by sale type to
 * the CASHLESS_REFUND operation kind, then reduces their cash totals with TotalAmountReduce.
 * CashRefunds subtracts both values from the total refunds.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashlessRefunds
    {
        public CashlessRefunds(ICashStatisticsSource mapper)
        {
            var item = mapper.CashStatistics().SaleType().OperationKind().WhereIdIn(OperationKind.CASHLESS_REFUND).CashTotals().Cash().Reduce<TotalAmountReduce>().Value;

            Quantity = item.Quantity;
            Amount = item.Amount;
        }

        public int Quantity { get; }
        public decimal Amount { get; }

    }
}
