using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.PanelIndicator {
    /// <summary>
    /// A Panel Indicator clock that shows how long the order is in the POS.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrderTimerIndicator {

        #region public members
        /// <summary>
        /// The date time that the order has begun.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The treshold (in seconds) in which the time should turn red.
        /// </summary>
        [DataMember]
        public int AlertThreshold { get; set; }

        #endregion

    }
}
