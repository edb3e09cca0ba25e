/*
 * Reduces the mapped XML elements to one integer by summing each element's crewAmount attribute,
 * read with 0 as the fallback value; an empty element set sums to 0.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class CrewAmount : Reducer<int>
    {
        public CrewAmount(IMapper mapper)
            : base(mapper)
        {
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            return elements.Sum(c => c.GetAttribute("crewAmount", 0));
        }
    }
}
