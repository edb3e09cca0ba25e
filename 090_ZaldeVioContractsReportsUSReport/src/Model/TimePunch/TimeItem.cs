/*
 * Holds one time punch: a required in time, plus an out time and an elapsed duration that may be
 * null when not recorded.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch
{
    public struct TimeItem
    {
        public TimeItem(TimeSpan intime, TimeSpan? outtime, TimeSpan? elapsed) : this()
        {
            Intime = intime;
            Outtime = outtime;
            Elapsed = elapsed;
        }

        public TimeSpan Intime { get; }
        public TimeSpan? Outtime { get; }
        public TimeSpan? Elapsed { get; }
    }
}
