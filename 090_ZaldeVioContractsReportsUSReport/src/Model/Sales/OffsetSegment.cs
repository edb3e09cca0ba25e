/*
 * Builds segments for the hours that the ordinary hour segments leave uncovered, so the sales
 * models can merge both lists.
 */
using System.Linq;
using System.Collections.Generic;
using ZaldeVio.Framework;
using Mapping = ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class OffsetSegment
	{
		public IEnumerable<HourSegmentItem> Values { get; private set; }

        public OffsetSegment(Mapping.IDayPartitioningMap mapper, IHourSegment hourSegments)
		{
            // Takes hours 0–23 minus every hour present in the given segments; for example,
            // segments covering 6 through 22 leave 0–5 and 23 as begin hours.
            var beginHours = Enumerable.Range(0, 24).Except(hourSegments.Values.Select(x => x.Time.Hours)).ToArray();

            Values = mapper.Segment()
                .WhereBeginHourIn(beginHours)
                .Reduce<HourSegmentReduce>()
                    .Value;
		}
	}
}
