/*
 * Holds a keyed time window on one weekday and rejects a start later than its end.
 */
using System;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class DayPart
    {
        public string Key { get; set; }

        public DayOfWeek DayOfWeek { get; private set; }

        public TimeSpan Start { get; private set; }

        public TimeSpan End { get; private set; }

        public DayPart(string key, DayOfWeek dayOfWeek, TimeSpan start, TimeSpan end)
        {
            // Equal times pass, for example 10:00 to 10:00. A window from 22:00 to 02:00 throws,
            // so a window cannot cross midnight.
            if (start > end) throw new ArgumentException("The parameter \"end\" must be greater than the parameter \"start\".", "end");

            this.Key = key;
            this.DayOfWeek = dayOfWeek;
            this.Start = start;
            this.End = end;
        }
    }
}
