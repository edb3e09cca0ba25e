/*
 * Totals product-mix rows into one Item. For each element, quantity and net amount are summed
 * across the eat-in, take-out and other columns, then added up over all elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class ProductMixTotalReduce : Reducer<Item>
    {
        public ProductMixTotalReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            var result = elements.Select(c => new
            {
                Quantity = c.GetAttribute("qtyEatIn", 0) + c.GetAttribute("qtyTakeOut", 0) +
                           c.GetAttribute("qtyOther", 0),
                Amount =
                    c.GetAttribute("netAmtEatIn", 0m) + c.GetAttribute("netAmtTakeOut", 0m) +
                    c.GetAttribute("netAmtOther", 0m)
            });

            // result is a lazy query, so each Sum enumerates elements again. For example,
            // quantities 2, 1, 0 and amounts 4, 2, 0 in one element give an Item of (3, 6).
            return new Item(result.Sum(c => c.Quantity), result.Sum(c => c.Amount));
        }
    }
}
