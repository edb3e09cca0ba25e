/*
 * Sums XML elements into one Item. Its quantity is tc minus duplicatedTC and its amount is
 * netAmount plus taxAmount, each added across all elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reducer class for reducing total amount duplicates.
    /// </summary>
    public class TotalAmountReduce : Reducer<Item>
    {
        public TotalAmountReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce duplicates
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        /// <returns>Unique and valid <see cref="Model.Cashier.Item"/></returns>
        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // Example: one element with tc 10, duplicatedTC 2, netAmount 50 and taxAmount 4, and
            // another with tc 5, duplicatedTC 0, netAmount 20 and taxAmount 1.5, give Quantity 8 +
            // 5 = 13 and Amount 54 + 21.5 = 75.5.
            return elements.Aggregate(default(Item),
                                      (accumulated, current) => new Item(accumulated.Quantity + ( current.GetAttribute("tc", 0) - current.GetAttribute("duplicatedTC", 0) ),
                                                                         accumulated.Amount + ( current.GetAttribute("netAmount", default(decimal)) + current.GetAttribute("taxAmount", default(decimal)) )));
        }
    }
}
