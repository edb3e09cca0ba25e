using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.ScreenNumpad {
    /// <summary>
    /// Driver response from the numpad service.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenNumpadResponse {
        /// <summary>
        /// Whether the window has timed out or not.
        /// </summary>
        [DataMember]
        public bool Timeout { set; get; }
        /// <summary>
        /// Value from the numpad
        /// </summary>
        [DataMember]
        public string Value { set; get; }

        /// <summary>
        /// Command representing the user input.
        /// </summary>
        [DataMember]
        public ScreenNumpadCommand Command { set; get; }
    }
}
