/*
 * Turns each time-punch element into a TimeItem by parsing its intime, outtime and elapsed
 * attributes in hh:mm form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch.Reduce
{
    public class TimeReduce : Reducer<IEnumerable<TimeItem>>
    {
        public TimeReduce(IMapper mapper)
        {
            Reduce(mapper);
        }

        protected override IEnumerable<TimeItem> Reduce(IEnumerable<XElement> elements)
        {
            return elements
                .Select(c => new TimeItem(
                    c.GetAttribute("intime", (string)null).ParseExactTimeSpan(new[] { @"hh\:mm" }),
                    c.GetAttribute("outtime", (string)null).TryParseExactTimeSpan(new[] { @"hh\:mm" }),
                    c.GetAttribute("elapsed", (string)null).TryParseExactTimeSpan(new[] { @"hh\:mm" })));
        }
    }
}
