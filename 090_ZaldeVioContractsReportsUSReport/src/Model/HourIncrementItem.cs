/*
 * Pairs an hour, stored as a TimeSpan of that many whole hours (14 gives 14:00:00), with an
 * integer increment.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public struct HourIncrementItem
    {
        public HourIncrementItem(int hour, int increment) : this()
        {
            Hour = new TimeSpan(hour, 0, 0);
            Increment = increment;
        }

        public TimeSpan Hour { get; }

        public int Increment { get; }

    }
}
