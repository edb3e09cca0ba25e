/*
 * Sums tc into Quantity and netAmount into Amount over all elements, seeded with default(Item),
 * which an empty sequence returns unchanged. For example, (3, 12.00) and (2, 8.50) give (5,
 * 20.50).
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class DriveThruNetAmountReduce : Reducer<Item>
    {
        public DriveThruNetAmountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            return elements.Aggregate(default(Item),
                (accumulated, current) => new Item(accumulated.Quantity + current.GetAttribute("tc", 0),
                    accumulated.Amount + current.GetAttribute("netAmount", 0m)));
        }
    }
}
