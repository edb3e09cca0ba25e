/*
 * Gives the starting float either from tender entries or from an operator session, through two
 * constructors that set the same Amount.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class InitialFloat
    {
        public decimal Amount { get; }

        public InitialFloat(ITenderMap mapper)
        {
            // Sums initialFloat across all tender elements, with a missing attribute counting as
            // 0m.
            Amount = mapper.Reduce(elements => elements.Sum(c => c.GetAttribute("initialFloat", 0m)));
        }

        public InitialFloat(IOperatorSessionMap mapper)
        {
            // Reads the float from the cash details' transfers-in as selected by GetFirst, folded
            // by AmountReduce.
            Amount = mapper.CashDetails().TransfersIn().GetFirst().Reduce<AmountReduce>().Value;
        }
    }
}
