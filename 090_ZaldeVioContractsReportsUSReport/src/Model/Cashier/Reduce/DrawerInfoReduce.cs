/*
 * Folds elements into one Item whose Quantity sums qty and whose Amount sums drawerAmount plus
 * refundAmount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class DrawerInfoReduce : Reducer<Item>
    {
        public DrawerInfoReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Refunds are added, not subtracted: drawerAmount 100 with refundAmount 5 adds 105. An
            // empty sequence returns default(Item).
            return elements.Aggregate(default(Item),
                (accumulated, current) => new Item(accumulated.Quantity + current.GetAttribute("qty", 0),
                    accumulated.Amount + current.GetAttribute("drawerAmount", 0m) +
                    current.GetAttribute("refundAmount", 0m)));
        }
    }
}
