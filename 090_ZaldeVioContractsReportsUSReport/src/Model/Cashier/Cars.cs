/*
 * Counts cars by reducing the cash totals' cash entries with CarsReduce. The count is taken once,
 * in the constructor, and is never recomputed.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class Cars
    {
        public int Quantity { get; private set; }
        public Cars(ICashTotalsSource mapper)
        {
            Quantity = mapper.CashTotals().Cash().Reduce<CarsReduce>().Value;
        }
    }
}
