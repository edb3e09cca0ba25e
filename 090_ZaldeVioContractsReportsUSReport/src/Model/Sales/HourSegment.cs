/*
 * Builds the ordinary hour segments of the business day: the mapper's segments are filtered to
 * those whose day-offset flag is false, then reduced into segment items that OffsetSegment and the
 * sales-by-hour models consume.
 */
using System.Collections.Generic;
using ZaldeVio.Framework;
using Mapping = ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sales
{
	public class HourSegment : IHourSegment
	{
		public IEnumerable<HourSegmentItem> Values { get; private set; }
       
        public HourSegment(Mapping.IDayPartitioningMap mapper)
		{
            Values = mapper.Segment()
                .WhereDayOffsetEquals(false)
                .Reduce<HourSegmentReduce>()
                    .Value;
		}
	}
}
