/*
 * Produces one MissingDates per mapped POS element, with MissingDateReduce reading only that
 * element's dates through a PosNodeMapper, and passes the id plus the businessDay and
 * finalBusinessDate attributes parsed as yyyyMMdd.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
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
            // The mapper is reduced here rather than passed to the base constructor.
            this.Reduce(mapper);
        }

        protected override IEnumerable<MissingDates> Reduce(IEnumerable<XElement> elements)
        {
            // Select is deferred, so the dates are parsed whenever the result is enumerated.
            return elements.Select(
                c =>
                    {
                        var missingDates = new MissingDateReduce(new MissingDateMapper(new PosNodeMapper(c))).Value;
                        return new MissingDates(
                            c.GetAttribute("id", null),
                            missingDates,
                            c.GetAttribute("businessDay", null).ParseExactDateTime("yyyyMMdd"),
                            c.GetAttribute("finalBusinessDate", null).ParseExactDateTime("yyyyMMdd"));
                    });
        }
    }
}
