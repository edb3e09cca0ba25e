/*
 * Sums the tax attribute of every element handed to this Reduce override of Reducer<decimal>,
 * treating an element without that attribute as 0m.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class FeeTax : Reducer<decimal>
    {
        public FeeTax(IMapper mapper) : base(mapper)
        {
        }

        protected override decimal Reduce(IEnumerable<XElement> elements) =>
            elements.Sum(c => c.GetAttribute("tax", 0m));
    }
}
