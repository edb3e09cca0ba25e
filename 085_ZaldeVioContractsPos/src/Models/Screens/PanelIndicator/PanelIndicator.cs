using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.PanelIndicator {
    /// <summary>
    /// Model representation of a Panel indicator.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PanelIndicator {

        #region Public Members

        /// <summary>
        /// A clock that shows how long the order is in the POS.
        /// </summary>
        [DataMember]
        public OrderTimerIndicator OrderTime { get; set; }

        /// <summary>
        /// Is the POS in eat in, take out or delivery mode.
        /// </summary>
        [DataMember]
        public string OperationIcon { get; set; }

        /// <summary>
        /// Shows the amount of order memory occupied by the order.
        /// </summary>
        [DataMember]
        public string OrderMemory { get; set; }

        /// <summary>
        /// The name of the cashier operating the POS.
        /// </summary>
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// The physical order quantity.
        /// </summary>
        [DataMember]
        public string Quantity { get; set; }

        /// <summary>
        /// Measure dimension if the product can be measured.
        /// </summary>
        [DataMember]
        public string Dimension { get; set; }

        /// <summary>
        /// Terminal Id.
        /// </summary>
        [DataMember]
        public string TerminalId { get; set; }

        /// <summary>
        /// The POS mode (e.g. SELLING, SERVICING, etc.).
        /// </summary>
        [DataMember]
        public string PodMode { get; set; }

        /// <summary>
        /// Amount of orders stored in the POS.
        /// </summary>
        [DataMember]
        public string StoredOrders { get; set; }

        /// <summary>
        /// Current open / closed status of the Till.
        /// </summary>
        [DataMember]
        public string CashDrawerStatus { get; set; }

        /// <summary>
        /// A Panel Indicator message.
        /// </summary>
        [DataMember]
        public MessageIndicator Message { get; set; }

        #endregion
    }
}
