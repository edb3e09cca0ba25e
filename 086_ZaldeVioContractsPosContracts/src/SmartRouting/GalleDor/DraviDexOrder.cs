using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor
{
    /// <summary>
    /// Shares the wire name GrillCommand with DraviDexCommandMessage, so the two must not share a
    /// serialization namespace.
    /// </summary>
    [Serializable]
    [DataContract(Name = "GrillCommand")]
    [XmlRoot(ElementName = "GrillCommand")]
    public class DraviDexOrder
    {
        [DataMember]
        public string OrderKey;
        [DataMember]
        public string ScheduledOrderKey;

        /// <summary>
        /// Legacy view of LanrarelOrderStartTime; the setter keeps the clock time and drops the offset.
        /// </summary>
        [DataMember]
        [Obsolete]
        public DateTimeOffset LanrarelStartTime
        {
            get
            {
                return this.LanrarelOrderStartTime;
            }
            set
            {
                this.LanrarelOrderStartTime = value.DateTime;
            }
        }
        [DataMember]
        public DateTime LanrarelOrderStartTime { get; set; }

        /// <summary>
        /// Legacy alias of ProductionOrderStart; setting it discards the offset.
        /// </summary>
        [DataMember]
        [Obsolete]
        public DateTimeOffset OrderStart
        {
            get
            {
                return this.ProductionOrderStart;
            }
            set
            {
                this.ProductionOrderStart = value.DateTime;
            }
        }

        [DataMember]
        public DateTime ProductionOrderStart { get; set; }
    }
}
