/*
 * Decides whether the current local time falls inside a TimeRange. A window whose end is at or
 * before its start is read as running past midnight. Its evening part is checked against today's
 * day abbreviation. Its early-morning part is checked against the previous day's abbreviation, by
 * moving each listed day forward one before comparing it with today.
 */
using System;
using System.Collections.Generic;

namespace Alridex.Orb
{
    public class TimeRangeValidationHelper
    {
        private enum AbbrevDays
        {
            Su = 0,
            Mo,
            Tu,
            We,
            Th,
            Fr,
            Sa
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the first test passes when now is past the start of
        /// an overnight window, or when now lies between start and end of a same-day window.
        /// Example "22:00:00-02:00:00|Fr": Friday 23:00 passes the first test and Fr matches today.
        /// Saturday 01:00 fails that test but passes the second, where Fr shifted to Sa matches.
        /// </summary>
        public static bool ValidateTimeRange(TimeRange timeRange)
        {
            bool timeInRange = false;

            // Verify if current day is TODAY, within timerange.
            if ( DateTime.Now.TimeOfDay >= TimeSpan.Parse(timeRange.TimeRangeStartTime) && 
                 TimeSpan.Parse(timeRange.TimeRangeEndTime) <= TimeSpan.Parse(timeRange.TimeRangeStartTime) ||
                 (DateTime.Now.TimeOfDay >= TimeSpan.Parse(timeRange.TimeRangeStartTime) && DateTime.Now.TimeOfDay <= TimeSpan.Parse(timeRange.TimeRangeEndTime)))
            {
                timeInRange = ContainsToday(timeRange.TimeRangeDaysOfWeek);
            }          

            // Verify if current day is tomorrow, but before time range end time.
            if (DateTime.Now.TimeOfDay <= TimeSpan.Parse(timeRange.TimeRangeEndTime) && TimeSpan.Parse(timeRange.TimeRangeEndTime) <= TimeSpan.Parse(timeRange.TimeRangeStartTime))
            {
                // Both tests can hold only when now, start and end are all equal. In that case
                // this result replaces the one from the first test.
                timeInRange = ContainsToday(timeRange.TimeRangeDaysOfWeek, true);
            }

            return timeInRange;
        }

        /// <summary>
        /// Returns true when any listed abbreviation names today, or names yesterday when nextDay
        /// is set. Strings other than the seven exact, case-sensitive abbreviations are skipped.
        /// </summary>
        private static bool ContainsToday(List<string> daysOfWeek, bool nextDay = false)
        {
            bool result = false;

            foreach (string bbrev in daysOfWeek)
            {
                if (bbrev == AbbrevDays.Su.ToString() ||
                    bbrev == AbbrevDays.Mo.ToString() ||
                    bbrev == AbbrevDays.Tu.ToString() ||
                    bbrev == AbbrevDays.We.ToString() ||
                    bbrev == AbbrevDays.Th.ToString() ||
                    bbrev == AbbrevDays.Fr.ToString() ||
                    bbrev == AbbrevDays.Sa.ToString())
                {
                    DayOfWeek checkedDay = nextDay ? AddOneDay(ConvertToDayOfWeek(bbrev)) : ConvertToDayOfWeek(bbrev); 
                    if (checkedDay == DateTime.Now.DayOfWeek)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        private static DayOfWeek AddOneDay(DayOfWeek dayOfWeek)
        {
            int nextDay = (int)dayOfWeek;
            
            // Saturday (6) wraps to Sunday (0); every other day steps up by one.
            return (nextDay == 6) ? DayOfWeek.Sunday : (DayOfWeek)(nextDay + 1);
        }

        private static DayOfWeek ConvertToDayOfWeek(string daybbrev)
        {
            switch(daybbrev)
            {
                case "Su":
                    return DayOfWeek.Sunday;
                case "Mo":
                    return DayOfWeek.Monday;                    
                case "Tu":
                    return DayOfWeek.Tuesday;                    
                case "We":
                    return DayOfWeek.Wednesday;
                case "Th":
                    return DayOfWeek.Thursday;
                case "Fr":
                    return DayOfWeek.Friday;                    
                case "Sa":
                    return DayOfWeek.Saturday;
                default:
                    return DayOfWeek.Saturday;
            } 
        }
    }
}
