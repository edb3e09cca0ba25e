/*
 * Collects the integer id attribute of every mapped element, in element order, with 0 as the
 * fallback; ToList makes the result a fixed list rather than a deferred query over the XML.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class IdentificationReduce : Reducer<IEnumerable<int>>
    {
        public IdentificationReduce(IMapper mapper)
            : base(mapper)
        {
        }

        protected override IEnumerable<int> Reduce(IEnumerable<XElement> elements)
        {
            return elements.Select(c => c.GetAttribute("id", 0)).ToList();
        }
    }
}
