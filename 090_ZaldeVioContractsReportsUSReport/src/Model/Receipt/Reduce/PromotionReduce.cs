/*
 * Turns each promotion XML element into a Promotion from its id, name, counter, discount amount,
 * offer id and exclusive attributes, with missing numbers read as 0 and a missing name as null.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Framework;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce
{
    public class PromotionReduce : Reducer<IEnumerable<Promotion>>
    {
        public PromotionReduce(IPromotionMap mapper) : base(mapper) { }

        protected override IEnumerable<Promotion> Reduce(IEnumerable<XElement> elements)
        {
            // A promotion counts as exclusive only when the attribute is exactly "1"; "true", "0"
            // or a missing attribute all give false.
            return elements.Select(c => new Promotion(
                                        c.GetAttribute("id", 0),
                                        c.GetAttribute<string>("promotionName", null),
                                        c.GetAttribute("counter", 0),
                                        c.GetAttribute("discountAmount", 0M),
                                        c.GetAttribute("offerId", 0),
                                        c.GetAttribute("exclusive", (string)null) == "1"));
        }
    }
}
