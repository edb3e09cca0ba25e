/*
 * Maps the time-ordered hour segments to make-line rows. Each row is either the reduced
 * service-time records for the segment's ids or an empty row, with its time shifted by that hour's
 * increment. Values is a deferred query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Mfy
{
	public class SalesByHour
	{
		public IEnumerable<SaleByHourItem> Values { get; }

		public SalesByHour(IStoreTotalsMap mapper, HourSegment hourSegment, HourIncrement hourIncrement)
		{
			var segments = hourSegment.Values.OrderBy(x => x.Time);

			// Select is lazy, so GetSale and its mapper queries run again on every enumeration of
			// Values.
			Values = segments.Select(segment => GetSale(mapper, segment, hourIncrement));
		}

		SaleByHourItem GetSale(IStoreTotalsMap mapper, HourSegmentItem segment, HourIncrement hourIncrement)
		{
			// First throws if no increment matches the segment's hour.
			var increment = hourIncrement.Values.Where(c => c.Hour.Hours == segment.Time.Hours).First();
			var value = segment.Ids.Any()
				? mapper.ServiceTime()
					.WhereIdIn(segment.Ids.ToArray())
					.Reduce<SalesByHourReduce>(segment).Value
				: new SaleByHourItem(segment.Time);
			// Minutes past 59 roll over into the next hour.
			return new SaleByHourItem(value.TC, value.ItemsCount, value.UntilServe, value.Over50Time, value.Under25Time, new TimeSpan(segment.Time.Hours, segment.Time.Minutes + increment.Increment, segment.Time.Seconds));
		}
	}
}
