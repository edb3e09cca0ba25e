/*
 * Sums each element's count into Quantity and its amount into Amount, starting from default(Item),
 * which is also what an empty sequence yields. For example, (2, 4.50) and (1, 3.00) give (3,
 * 7.50).
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class CountAmountReduce : Reducer<Item>
    {
        public CountAmountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            return elements.Aggregate(default(Item),
                (accumulated, current) =>
                    new Item(accumulated.Quantity + current.GetAttribute("count", 0),
                        accumulated.Amount + current.GetAttribute("amount", 0m)));
        }
    }
}
