/*
 * Groups the mapped elements into hour segments by the hour of their hhmm begTime, so 0715 and
 * 0745 both fall into 07:00, and lists each segment's element ids; GroupBy keeps the order in
 * which hours first appear.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
    using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
    using ZaldeVio.Framework;

    public class HourSegmentReduce : Reducer<IEnumerable<HourSegmentItem>>
    {
        public HourSegmentReduce(IMapper mapper)
            : base(mapper)
        {
        }

        protected override IEnumerable<HourSegmentItem> Reduce(IEnumerable<XElement> elements)
        {
            return
                elements.GroupBy(c => c.GetAttribute("begTime", string.Empty).ParseExactTimeSpan("hhmm").Hours)
                    .Select(
                        c =>
                        new HourSegmentItem(
                            new System.TimeSpan(c.Key, 0, 0),
                            c.Select(time => time.GetAttribute("id", 0))));
        }
    }
}
