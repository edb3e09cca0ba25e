/*
 * Returns the name attribute of the first element only and ignores the rest.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class NameReduce : Reducer<string>
    {
        public NameReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override string Reduce(IEnumerable<XElement> elements)
        {
            // With no elements, FirstOrDefault gives null, not the empty-string default used for
            // the read.
            return elements.Select(c => c.GetAttribute("name", string.Empty))
                .FirstOrDefault();
        }
    }
}
