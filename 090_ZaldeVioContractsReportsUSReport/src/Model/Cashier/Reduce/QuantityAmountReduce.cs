/*
 * Sums tc into Quantity and amount into Amount over all elements, seeded with default(Item), so an
 * empty sequence returns that default. For example, (1, 2.50) and (2, 5.00) give (3, 7.50).
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class QuantityAmountReduce : Reducer<Item>
    {
        public QuantityAmountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            return elements.Aggregate(default(Item),
                (accumulated, current) => new Item(accumulated.Quantity + current.GetAttribute("tc", 0),
                    accumulated.Amount + current.GetAttribute("amount", 0m)));
        }
    }
}
