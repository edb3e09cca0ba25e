/*
 * Pairs a time of day with a sequence of integer ids; the hour-only constructor gives an empty id
 * sequence rather than null, e.g. hour 13 gives 13:00 with no ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public struct HourSegmentItem
    {
        public IEnumerable<int> Ids { get; private set; }

        public TimeSpan Time { get; private set; }

        public HourSegmentItem (TimeSpan time, IEnumerable<int> ids)
        {
            Ids = ids;
            Time = time;
        }

        public HourSegmentItem (int hour)
        {
            Ids = Enumerable.Empty<int> ();
            Time = TimeSpan.FromHours (hour);
        }
    }
}
