/*
 * Reads the promotions summary, its amount before tender promotion and its tender id, from the
 * first mapped element.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class PromotionsReduce : Reducer<Promotions>
    {
        public PromotionsReduce(IPromotionsMap mapper) : base(mapper) { }

        protected override Promotions Reduce(IEnumerable<XElement> elements)
        {
            // Elements after the first are ignored, and an empty sequence yields the default
            // Promotions value instead of throwing.
            return elements.Select(c => new Promotions(c.GetAttribute<string>("amountBeforeTenderPromo", null), c.GetAttribute("tenderId", 0))).FirstOrDefault();
        }
    }
}
