/*
 * Holds a time-of-day window and the day abbreviations it applies to. For example,
 * "01:00:00-17:59:00|Mo,Tu" gives start "01:00:00", end "17:59:00" and days ["Mo","Tu"]. The times
 * stay as strings and are parsed at check time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alridex.Orb
{
    public class TimeRange
    {
        internal TimeRange()
        {
            this.TimeRangeDaysOfWeek = new List<String>();
        }

        internal TimeRange(String timeRange)
        {
            // Time Range: "01:00:00-17:59:00|Mo,Tu,We,Th,Fr"
            List<String> parts = timeRange.Split('|').ToList();
            
            // An empty string splits into one empty part, so nothing is set and all three
            // properties stay null. Any other input needs both a '|' and a '-' for the indexing
            // below to work.
            if( parts.Where(timerange => timerange != String.Empty).Count() > 0 )
            {
                List<String> startEndTimesList = parts[0].Split('-').ToList();
                this.TimeRangeStartTime = startEndTimesList[0].ToString();
                this.TimeRangeEndTime = startEndTimesList[1].ToString();

                this.TimeRangeDaysOfWeek = parts[1].Split(',').ToList();
            }
        }

        internal String TimeRangeStartTime
        {
            get;
            set;
        }

        internal String TimeRangeEndTime
        {
            get;
            set;
        }

        internal List<String> TimeRangeDaysOfWeek
        {
            get;
            set;
        }
    }
}
