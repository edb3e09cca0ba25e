using System;
using System.Runtime.Serialization;


namespace ZaldeVio.Contracts.TalvoNo.BeforeRoute
{
    /// <summary>
    /// Lanrarel dress alert.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LanrarelDressAlert
    {
        /// <summary>
        /// Gets or sets the message key.
        /// </summary>
        /// <value>
        /// The message key.
        /// </value>
        [DataMember]
        public string MessageKey { get; set; }
        /// <summary>
        /// Gets or sets the start display time.
        /// </summary>
        /// <value>
        /// The start display time.
        /// </value>
        [DataMember]
        public int StartDisplayTime { get; set; }
        /// <summary>
        /// Gets or sets the end display time.
        /// </summary>
        /// <value>
        /// The end display time.
        /// </value>
        [DataMember]
        public int EndDisplayTime { get; set; }
        /// <summary>
        /// Gets or sets the display time.
        /// </summary>
        /// <value>
        /// The display time.
        /// </value>
        [DataMember]
        public int DisplayTime { get; set; } 
        /// <summary>
        /// Gets or sets a value indicating whether [remove only on bump].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [remove only on bump]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RemoveOnlyOnBump { get; set; }
    }
}
