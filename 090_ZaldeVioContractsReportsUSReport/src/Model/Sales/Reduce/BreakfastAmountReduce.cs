/*
 * Totals the mapped breakfast elements into one Item: tc counts add to the quantity and netAmount
 * plus taxAmount to the amount, so (4, 10.00 + 0.80) and (2, 5.00 + 0.40) give (6, 16.20); no
 * elements yield the seed.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class BreakfastAmountReduce : Reducer<Item>
    {
        public BreakfastAmountReduce(IMapper mapper)
            : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            return elements.Aggregate(
                new Item(),
                (accumulated, current) =>
                new Item(
                    accumulated.Quantity + current.GetAttribute("tc", 0),
                    accumulated.Amount + current.GetAttribute("netAmount", default(decimal))
                    + current.GetAttribute("taxAmount", default(decimal))));
        }
    }
}
