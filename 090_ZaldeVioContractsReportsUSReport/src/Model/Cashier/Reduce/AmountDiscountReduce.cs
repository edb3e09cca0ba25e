/*
 * Totals discounts across XML elements into one Item. The quantity counts transactions net of
 * coupon and duplicated ones. The amount is the discount, taken as net before discount minus net
 * amount minus coupon amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class AmountDiscountReduce : Reducer<Item>
    {
        public AmountDiscountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Seeded with default(Item), which is also the result for no elements. Example: tc 10,
            // couponTC 2 and duplicatedTC 1 add 7 to Quantity, while netBeforeDiscount 50,
            // netAmount 40 and couponAmount 4 add 6 to Amount. Each read supplies 0 as its
            // default.
            return elements.Aggregate(default(Item),
                (accumulated, current) => new Item(accumulated.Quantity + current.GetAttribute("tc", 0) -
                                                   current.GetAttribute("couponTC", 0) -
                                                   current.GetAttribute("duplicatedTC", 0), accumulated.Amount +
                                                                                            (current.GetAttribute(
                                                                                                 "netBeforeDiscount",
                                                                                                 0m) -
                                                                                             current.GetAttribute(
                                                                                                 "netAmount", 0m) -
                                                                                             current.GetAttribute(
                                                                                                 "couponAmount", 0m))));
        }
    }
}
