/*
 * Folds the given XML elements into one AmountDepositItem by adding each element's eatInAmount and
 * takeOutAmount attributes to running totals, with 0m supplied as the default for each read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class AmountDepositReduce : Reducer<AmountDepositItem>
    {
        public AmountDepositReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override AmountDepositItem Reduce(IEnumerable<XElement> elements)
        {
            // The explicit zero seed is what an empty sequence returns. For example, amounts (2,
            // 1) and (3, 0) give (5, 1).
            return elements.Aggregate(new AmountDepositItem(0m, 0m), (accumulated, current) =>
                    new AmountDepositItem(accumulated.EatInAmount + current.GetAttribute("eatInAmount", 0m),
                        accumulated.TakeOutAmount + current.GetAttribute("takeOutAmount", 0m)));
        }
    }
}
