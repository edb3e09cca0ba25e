/*
 * Folds elements into one Item, summing tc as the quantity and, for each element, either its
 * fDrawerAmount or its drawerAmount as the amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class ForeignCurrencyReduce : Reducer<Item>
    {
        public ForeignCurrencyReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // fDrawerAmount wins whenever it is non-zero. So fDrawerAmount 3 with drawerAmount 9
            // adds 3, while fDrawerAmount 0 with drawerAmount 9 adds 9.
            return elements.Aggregate(default(Item),
                (accumulated, current) => new Item(accumulated.Quantity + current.GetAttribute("tc", 0),
                    current.GetAttribute("fDrawerAmount", 0m) != 0
                        ? accumulated.Amount + current.GetAttribute("fDrawerAmount", 0m)
                        : accumulated.Amount + current.GetAttribute("drawerAmount", 0m)));
        }
    }
}
