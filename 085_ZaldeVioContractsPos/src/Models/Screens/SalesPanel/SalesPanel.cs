using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a Sales panel.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesPanel {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPanel"/> class.
        /// </summary>
        public SalesPanel() {
            // Order starts with an empty line list. OrderNumber, EatInTakeOut, ProductionSide,
            // Quantity and OrderStartTime stay null, and Position stays at its zero value, until
            // assigned.
            Order = new SalesPanelOrder();
        }

        #region Public Properties
        /// <summary>
        /// Current order number.
        /// </summary>
        [DataMember]
        public string OrderNumber { get; set; }

        /// <summary>
        /// Order state.
        /// </summary>
        [DataMember]
        public string EatInTakeOut { get; set; }

        /// <summary>
        /// Order side where the production is taking place.
        /// </summary>
        [DataMember]
        public string ProductionSide { get; set; }

        /// <summary>
        /// Order start time.
        /// </summary>
        [DataMember]
        public DateTime? OrderStartTime { get; set; }

        /// <summary>
        /// Quantity of sales panel items.
        /// </summary>
        [DataMember]
        public string Quantity { get; set; }

        /// <summary>
        /// Sales panel position on the screen.
        /// </summary>
        [DataMember]
        public SalesPanelPosition Position { get; set; }


        /// <summary>
        /// Represents the order.
        /// </summary>
        [DataMember]
        public SalesPanelOrder Order { get; set; }

        #endregion
    }
}
