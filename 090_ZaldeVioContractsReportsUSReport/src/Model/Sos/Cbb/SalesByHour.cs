/*
 * Builds CBB sales rows per hour segment, sorted by time. Segments that have ids are reduced from
 * the matching service-time entries, and segments without ids get an empty row. Each row's time is
 * then moved forward by the increment of its hour.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Cbb
{
	public class SalesByHour
	{
		public IEnumerable<SaleByHourItem> Values { get; }

		public SalesByHour(IStoreTotalsMap mapper, HourSegment hourSegment, HourIncrement hourIncrement)
		{
			var segmentsSorted = hourSegment.Values.OrderBy(x => x.Time).ToArray();

			// Select is deferred, so GetSale and its mapper queries run again on every enumeration
			// of Values, including the one in TotalSaleByHour.
			Values = segmentsSorted
				.Select(segment =>
				{
					return GetSale(mapper, segment, hourIncrement);
				});
		}

		private SaleByHourItem GetSale(IStoreTotalsMap mapper,
			HourSegmentItem segment,
			HourIncrement hourIncrement)
		{
			// First throws if the hour increments have no entry for this segment's hour.
			var hour = hourIncrement.Values.Where(c => c.Hour.Hours == segment.Time.Hours).First();

			var sales = segment.Ids.Any() ? mapper
				.ServiceTime()
				.WhereIdIn(segment.Ids.ToArray())
				.Reduce<SalesByHourReduce>(segment)
					.Value
						: new SaleByHourItem(segment.Time);

			// TimeSpan normalizes overflowing minutes: a segment at 07:45 with increment 15
			// becomes 08:00.
			return new SaleByHourItem(sales.TC,
				sales.ProductSale,
				sales.ItemsCount,
				sales.UntilServe,
				sales.OverTotalTime,
				sales.UnderTotalTime,
				new System.TimeSpan(segment.Time.Hours, segment.Time.Minutes + hour.Increment, segment.Time.Seconds));
		}
	}
}
