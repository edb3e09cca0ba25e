/*
 * Returns the total of drawerAmount minus initialFloat over all elements, or 0 for an empty
 * sequence. For example, drawer 300 with float 100 plus drawer 50 with float 0 gives 250.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class LocalAmountReduce : Reducer<decimal>
    {
        public LocalAmountReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override decimal Reduce(IEnumerable<XElement> elements)
        {
            return
                elements.Sum(c => c.GetAttribute("drawerAmount", 0m) - c.GetAttribute("initialFloat", 0m));
        }
    }
}
