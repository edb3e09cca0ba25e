/*
 * Produces one MissingDates per mapped POS element: each element is wrapped in a PosNodeMapper so
 * MissingDateReduce reads only that element's dates, and the element's id attribute, with a null
 * fallback, labels the lines.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.ProductMix
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class MissingDatesReduce : Reducer<IEnumerable<MissingDates>>
    {
        public MissingDatesReduce(IMapper mapper)
        {
            // No mapper goes to the base constructor; the elements are reduced here instead.
            this.Reduce(mapper);
        }

        protected override IEnumerable<MissingDates> Reduce(IEnumerable<XElement> elements)
        {
            return elements.Select(
                c =>
                {
                    var missingDates = new MissingDateReduce(new MissingDateMapper(new PosNodeMapper(c))).Value;
                    return new MissingDates(
                        c.GetAttribute("id", null),
                        missingDates);
                });
        }
    }
}
