using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.PanelIndicator {
    /// <summary>
    /// A Panel Indicator message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MessageIndicator {

        #region public members

        /// <summary>
        /// The message to be shown.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Whether this message should have a higher visual alert.
        /// </summary>
        [DataMember]
        public bool IsAlert { get; set; }

        #endregion
    }
}
