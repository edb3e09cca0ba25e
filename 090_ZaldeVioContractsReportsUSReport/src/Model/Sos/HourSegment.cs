/*
 * Builds the day's hour segments by reducing the day-partitioning map's segment data with
 * HourSegmentReduce, against either a supplied HourIncrement or the default one.
 */
using System.Collections.Generic;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class HourSegment : IHourSegment
    {
        public IEnumerable<HourSegmentItem> Values { get; private set; }

        public HourSegment(IDayPartitioningMap mapper)
        {
            // Without a supplied increment, the default 24 hourly entries of 60 minutes are used.
            var hourIncrement = new HourIncrement();
            Values = mapper.Segment().Reduce<HourSegmentReduce>(hourIncrement).Value;
        }

        public HourSegment(IDayPartitioningMap mapper, HourIncrement hourIncrement)
        {
            Values = mapper.Segment().Reduce<HourSegmentReduce>(hourIncrement).Value;
        }
    }
}
