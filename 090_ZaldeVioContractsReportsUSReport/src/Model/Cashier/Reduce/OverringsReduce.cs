/*
 * Folds elements into one OverringItem holding an overring Item, a takeout Item and two plain
 * counts, each summed from its own attributes. default(OverringItem) is both the seed and the
 * result for an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class OverringsReduce : Reducer<OverringItem>
    {
        public OverringsReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override OverringItem Reduce(IEnumerable<XElement> elements)
        {
            // The overring Item adds in-progress and overring figures and subtracts automatically
            // voided orders, but TotalCount adds overringTC alone. So inProgressTC 2, overringTC 3
            // and automaticVoidedOrderTC 1 add 4 to the Item and 3 to TotalCount.
            return elements.Aggregate(default(OverringItem),
                (accumulated, current) => new OverringItem(new Item(
                        accumulated.Overring.Quantity + current.GetAttribute("inProgressTC", 0) +
                        current.GetAttribute("overringTC", 0) -
                        current.GetAttribute("automaticVoidedOrderTC", 0),
                        accumulated.Overring.Amount + current.GetAttribute("inProgressAmount", 0m) +
                        current.GetAttribute("overringAmount", 0m) -
                        current.GetAttribute("automaticVoidedOrderAmount", 0m)),
                    new Item(accumulated.Takeout.Quantity + current.GetAttribute("overringTakeoutTC", 0),
                        accumulated.Takeout.Amount + current.GetAttribute("overringTakeoutAmount", 0m)),
                    accumulated.TotalCount + current.GetAttribute("overringTC", 0),
                    accumulated.EatinTotalCount + current.GetAttribute("overringEatinTC", 0)));
        }
    }
}
