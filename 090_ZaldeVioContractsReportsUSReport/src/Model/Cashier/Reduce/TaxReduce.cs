using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reducer class for reducing duplicated taxes.
    /// </summary>
    public class TaxReduce : Reducer<IEnumerable<Tax>>
    {
        public TaxReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce duplicates
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        /// <returns>Unique and valid <see cref="Model.Cashier.Tax"/></returns>
        protected override IEnumerable<Tax> Reduce(IEnumerable<XElement> elements)
        {
            // Yields one Tax per element, with no merging of repeated ids. A missing id or
            // taxAmount becomes zero. The third value is always zero here. The result is lazy and
            // re-runs on each enumeration.
            return elements.Select(c => new Tax(c.GetAttribute("id", 0),
                                                c.GetAttribute("taxAmount", default(decimal)),
                                                 decimal.Zero));
        }
    }
}
