/*
 * Sorts schedule items by DeliverTime ascending, ignoring Seconds and the wrapped order.
 */
using System.Collections.Generic;

namespace ZaldeVio.Contracts.ORB.Model 
{
    public class ScheduleItemComparer : IComparer<ScheduleItem> 
    {
        public int Compare(ScheduleItem x, ScheduleItem y) 
        {
            return x.DeliverTime.CompareTo(y.DeliverTime);
        }
    }
}
