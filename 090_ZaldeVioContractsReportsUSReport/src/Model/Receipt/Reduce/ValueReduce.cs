/*
 * Adds up the decimal "value" child of every mapped element, treating a missing value as 0.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class ValueReduce : Reducer<decimal>
    {
        public ValueReduce(IMapper mapper) : base(mapper) { }
        protected override decimal Reduce(IEnumerable<XElement> elements)
        {
            // The anonymous accumulator starts at 0.00, so an empty sequence gives 0.00; values
            // 1.25 and 2.50 give 3.75.
            return elements.Aggregate(new { Amount = 0.00m }, 
                                      (accumulated, current) => new { Amount = accumulated.Amount + current.GetElement("value", 0m) }).Amount;
        }
    }
}
