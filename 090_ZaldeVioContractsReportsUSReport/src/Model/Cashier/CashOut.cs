/*
 * Reads the cash-out quantity and amount from the cash details, reduced with QuantityAmountReduce.
 * Both values are fixed at construction. CashRefunds adds them into its own totals.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashOut
    {
        public CashOut(ICashDetailsSource mapper)
        {
            var item = mapper.CashDetails().CashOut().Reduce<QuantityAmountReduce>().Value;
            Quantity = item.Quantity;
            Amount = item.Amount;
        }
        public int Quantity { get; }
        public decimal Amount { get; }
    }
}
