/*
 * Pub/sub message that sums up one order for a monitor side. It holds the order key and reference,
 * two start times and a list of ProteinInfo entries. Each entry ties a protein product code to a
 * scheduled order key, a summed cook time, ingredient codes, a segment and a side.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.PosContracts.Messages
{
    [Serializable]
    public class OrderSummaryMessage : MessageBase
    {
        public const string DefaultTopic = "OrderSummaryMessage";
        public OrderSummaryMessage() : base(DefaultTopic) { }

        public string Orderkey;
        public string OrderReference;
        public string MonitorSide;
        public DateTime ProductionOrderStart;
        public DateTime LanrarelOrderStartTime;
        /// <summary>
        /// The constructor does not create ProteinList, so it stays null until a sender assigns it.
        /// </summary>
        public List<ProteinInfo> ProteinList;
    }

    [Serializable]
    public class ProteinInfo
    {
        [System.Runtime.Serialization.DataMember]
        public string ScheduledOrderKey;
        [System.Runtime.Serialization.DataMember]
        public long Code;
        [System.Runtime.Serialization.DataMember]
        public int CookTimeSum;
        [System.Runtime.Serialization.DataMember]
        public List<int> IngredientList;
        [System.Runtime.Serialization.DataMember]
        public string Segment;
        [System.Runtime.Serialization.DataMember]
        public string MonitorSide;
    }
}
