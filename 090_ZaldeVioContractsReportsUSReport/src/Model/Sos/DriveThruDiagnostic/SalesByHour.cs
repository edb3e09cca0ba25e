/*
 * Produces drive-thru diagnostic rows for each hour segment in time order. For every segment it
 * reduces the service-time entries named by the segment's ids, or uses an empty item when there
 * are none, then rebuilds the item with its time shifted by that hour's increment. Values is a
 * lazy Select, so the mapper is queried again on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruDiagnostic.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.DriveThruDiagnostic
{
    public class SalesByHour
    {
        public IEnumerable<SaleByHourItem> Values { get; }

        public SalesByHour(IStoreTotalsMap mapper, HourSegment hourSegment, HourIncrement hourIncrement)
        {
            var segments = hourSegment.Values.OrderBy(x => x.Time).ToArray();
            Values = segments.Select(segment => GetSale(mapper, segment, hourIncrement));
        }

        private SaleByHourItem GetSale(IStoreTotalsMap mapper, HourSegmentItem segment, HourIncrement hourIncrement)
        {
            // Matches on Hours only; First throws if no increment exists for the segment's hour.
            var increment = hourIncrement.Values.Where(c => c.Hour.Hours == segment.Time.Hours).First();
            var reduced = segment.Ids.Any() ? mapper
                .ServiceTime()
                .WhereIdIn(segment.Ids.ToArray())
                .Reduce<SalesByHourReduce>(segment).Value : new SaleByHourItem(segment.Time);

            // The TimeSpan constructor carries excess minutes into hours, so 10:45 with an
            // increment of 30 becomes 11:15. Rebuilding also recomputes the averages from the
            // reduced sums.
            return new SaleByHourItem(reduced.TC, reduced.OverTotalPreset, reduced.UntilStore, reduced.UntilRecall, reduced.UntilCloseDrawer, reduced.TotalTime, reduced.Cars, new TimeSpan(
                    segment.Time.Hours,
                    segment.Time.Minutes + increment.Increment,
                    segment.Time.Seconds)
            );
        }
    }
}
