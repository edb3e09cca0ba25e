/*
 * Pairs a delivery time and seconds value with the order to deliver.
 */
using System;

namespace ZaldeVio.Contracts.ORB.Model
{
    public class ScheduleItem
    {
        public int Seconds { get; set; }
        public DateTime DeliverTime { get; set; }
        public DeliverOrderWrapper DeliverOrderWrapper { get; set; }
    }
}
