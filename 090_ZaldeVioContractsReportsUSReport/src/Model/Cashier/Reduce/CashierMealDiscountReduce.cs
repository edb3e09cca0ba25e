/*
 * Totals meal discounts into one Item, counting tc minus duplicatedTC per element. It adds net
 * before discount minus net amount minus coupon amount to the amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class CashierMealDiscountReduce : Reducer<Item>
    {
        public CashierMealDiscountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Unlike the amount, the quantity keeps coupon transactions. So tc 5 with duplicatedTC
            // 1 adds 4 whatever couponTC is, while netBeforeDiscount 20, netAmount 12 and
            // couponAmount 3 add 5. No elements gives default(Item).
            return elements.Aggregate(default(Item),
                (accumulated, current) =>
                    new Item(accumulated.Quantity + current.GetAttribute("tc", 0) -
                             current.GetAttribute("duplicatedTC", 0), accumulated.Amount +
                                                                      (current.GetAttribute("netBeforeDiscount", 0m) -
                                                                       current.GetAttribute("netAmount", 0m) -
                                                                       current.GetAttribute("couponAmount", 0m))));
        }
    }
}
