/*
 * Counts transactions by summing each element's tc attribute minus its duplicatedTC attribute,
 * with a missing attribute read as 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class EatInTc : Reducer<int>
    {
        public EatInTc(IMapper mapper) : base(mapper)
        {
        }

        /// <summary>
        /// Example: elements (tc 10, duplicatedTC 2) and (tc 5) give 8 + 5 = 13.
        /// </summary>
        protected override int Reduce(IEnumerable<XElement> elements) => elements
            .Sum(c => c.GetAttribute("tc", 0) - c.GetAttribute("duplicatedTC", 0));
    }
}
