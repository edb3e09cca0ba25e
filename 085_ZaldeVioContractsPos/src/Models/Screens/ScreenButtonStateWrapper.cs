using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens {
    /// <summary>
    /// This addresses a single button by ScreeNumber and ButtonNumber together and carries the
    /// state to apply to it.
    /// </summary>
    [DataContract]
    public class ScreenButtonStateWrapper {
        /// <summary>
        /// ScreeNumber.
        /// </summary>
        [DataMember]
        public int ScreeNumber { get; set; }

        /// <summary>
        /// Button number.
        /// </summary>
        [DataMember]
        public int ButtonNumber { get; set; }

        /// <summary>
        /// State of the button
        /// </summary>
        [DataMember]
        public ScreenButtonState State { set; get; }
    }
}
