/*
 * Adds up the integer tc attribute over all elements, counting a missing one as 0; no elements
 * give 0, e.g. tc 3, tc 5 and a missing tc sum to 8.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class TotalTcReduce : Reducer<int>
    {
        public TotalTcReduce(IMapper mapper) : base(mapper) {}

        protected override int Reduce (IEnumerable<XElement> elements)
        {
            return elements.Sum (selector: c => c.GetAttribute<int> ("tc", 0));
        }
    }
}
