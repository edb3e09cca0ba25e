/*
 * Holds the hour entries with their minute intervals, read from the mapped configuration or, when
 * that list is empty, a default of one 60-minute entry per hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class HourIncrement
    {
        public IEnumerable<HourIncrementItem> Values;

        private readonly int _firstHour;
        private readonly int _defaultInterval = 60;
        private readonly int _lastHour = 24;

        public HourIncrement()
        {
            Values = CreateDefault();
        }

        public HourIncrement(ICustomDataMap mapper)
        {
            Values = mapper.Reduce<HourIncrementReduce>().Value;

            // An empty configured list falls back to the default day of entries.
            if (Values.Count() == 0)
            {
                Values = CreateDefault();
            }
        }

        private IEnumerable<HourIncrementItem> CreateDefault()
        {
            // Range takes a start and a count, so with _firstHour never assigned and left at 0, a
            // count of 24 yields hours 0 through 23.
            return Enumerable.Range(_firstHour, _lastHour).
                Select(c => new HourIncrementItem(c, _defaultInterval));
        }
    }
}
