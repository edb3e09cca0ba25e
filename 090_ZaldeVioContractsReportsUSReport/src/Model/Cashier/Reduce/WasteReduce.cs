/*
 * Turns XML elements into one Item whose quantity is the sum of tc and whose amount is the sum of
 * netBeforePromo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    /// <summary>
    /// Reducer class for reducing duplicated waste.
    /// </summary>
    public class WasteReduce : Reducer<Item>
    {
        public WasteReduce(IMapper mapper) : base(mapper) { }

        /// <summary>
        /// Reduce duplicates
        /// </summary>
        /// <param name="elements">Xml Elements</param>
        /// <returns><see cref="Model.Cashier.Item"/></returns>
        protected override Item Reduce(IEnumerable<XElement> elements)
        {
            // The projection is lazy and is enumerated twice, once by each Sum below. For elements
            // with tc 3 and 2 and netBeforePromo 4.5 and 1, the result is Item(5, 5.5).
            var reduced = elements.Select(c => new { TC = c.GetAttribute("tc", 0), NetBeforePromo = c.GetAttribute("netBeforePromo", default(decimal))});

            return new Item(reduced.Sum(c => c.TC),
                            reduced.Sum(c => c.NetBeforePromo));
        }
    }
}
