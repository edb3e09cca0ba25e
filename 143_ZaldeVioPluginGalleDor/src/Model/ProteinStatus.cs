using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    /// <summary>The guts in the monitor.</summary>
    [DataContract]
    public enum ProteinStatus
    {
        /// <summary>
        /// Blocked -> when protein is created by condiment but cook time is not triggered yet
        /// </summary>
        [EnumMember]
        Blocked,

        /// <summary>
        /// Waiting.
        /// </summary>
        [EnumMember]
        Waiting,

        /// <summary>
        /// Placed.
        /// </summary>
        [EnumMember]
        Placed,

        /// <summary>
        /// Started.
        /// </summary>
        [EnumMember]
        Started,

        /// <summary>
        /// Served.
        /// </summary>
        [EnumMember]
        Served,

        /// <summary>
        /// Canceled
        /// </summary>
        [EnumMember]
        Canceled,

        /// <summary>
        /// Reserved -> holding bins
        /// </summary>
        [EnumMember]
        Reserved
    }
}
