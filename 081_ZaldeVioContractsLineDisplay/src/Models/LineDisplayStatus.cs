using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.PosContracts.Drivers;

namespace ZaldeVio.Contracts.LineDisplay.Models
{
    /// <summary>
    /// The status of a LineDisplay
    /// </summary>
    [Serializable]
    [DataContract]
    public class LineDisplayStatus : DeviceStatus
    {
        /// <summary>
        /// The status of the LineDisplay.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// The state of the LineDisplay.
        /// </summary>
        [DataMember]
        public LineDisplayStates State { get; set; }

        /// <summary>
        /// The type of Marquee to use when displaying lines.
        /// </summary>
        [DataMember]
        public MarqueeType MarqueeType { get; set; }
    }
}
