/*
 * Index projection of an event record holding only the fields that queries filter on.
 */
using System;

namespace ZaldeVio.Plugin.StldDb
{
    public class StldEventRecordSubset
    {
        public DateTime BusinessDate { get; set; }

        public string PosId { get; set; }

        public string EventType { get; set; }

        public int Sequence { get; set; }
    }
}
