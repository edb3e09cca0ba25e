/*
 * Holds the time frames for an optional day of week, together with an AllDay flag. Frames live in
 * a private list: AddTimeFrame rejects null with an ArgumentException, and the TimeFrames setter
 * copies the given sequence into a new list.
 */
namespace PromotionEngine.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TimeDayThreshold
    {
        public TimeDayThreshold()
        {
            _timeFrames = new List<TimeFrame>();
        }

        public DayOfWeek? DayOfWeek { get; set; }

        public bool AllDay { get; set; }

        private List<TimeFrame> _timeFrames;

        public void AddTimeFrame(TimeFrame timeFrame)
        {
            if (timeFrame == null)
            {
                throw new ArgumentException("Timeframe is mandatory.");
            }

            _timeFrames.Add(timeFrame);
        }

        public IEnumerable<TimeFrame> TimeFrames
        {
            get { return _timeFrames; }
            set { _timeFrames = value.ToList(); }
        }
    }
}
