/*
 * Reads the fee entries from cash totals and folds them with AmountReduce into one decimal,
 * computed once in the constructor.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class FeeCashTotalsAmount
    {
        /// <summary>
        /// The setter is private and only the constructor assigns it, so the value is fixed after
        /// construction.
        /// </summary>
        public decimal Amount { get; private set; }

        public FeeCashTotalsAmount(ICashTotalsSource mapper)
        {
            Amount = mapper
                .CashTotals()
                .Fee()
                .Reduce<AmountReduce>()
                .Value;
        }
    }
}
