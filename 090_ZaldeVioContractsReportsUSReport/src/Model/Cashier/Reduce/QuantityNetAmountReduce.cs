/*
 * Produces one Item whose Quantity is the sum of tc and whose Amount is the sum of netAmount, or 0
 * and 0m when there are no elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class QuantityNetAmountReduce : Reducer<Item>
    {
        public QuantityNetAmountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            var items = elements.Select(c => new
            {
                Quantity = c.GetAttribute("tc", 0),
                Amount = c.GetAttribute("netAmount", 0m)
            });
            // items is a lazy query, so the two Sum calls each enumerate elements again.
            return new Item(items.Sum(c => c.Quantity), items.Sum(c => c.Amount));
        }
    }
}
