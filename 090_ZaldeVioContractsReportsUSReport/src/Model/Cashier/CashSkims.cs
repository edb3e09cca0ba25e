/*
 * Takes the amount of the transfer-out entries in the cash details, using AmountReduce. Only an
 * amount is kept, with no quantity. It is fixed at construction.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashSkims
    {
        public CashSkims(ICashDetailsSource mapper)
        {
            Amount = mapper.CashDetails().TransfersOut().Reduce<AmountReduce>().Value;
        }
        public decimal Amount { get; }
    }
}
