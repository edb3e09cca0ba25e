using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview {
    /// <summary>
    /// Model representation of a recall by preview order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RecallByPreviewOrder {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecallByPreviewOrder"/> class.
        /// </summary>
        public RecallByPreviewOrder() {
            // Contents reuses SalesPanelOrder, so a preview lists its lines with the same line
            // types as the sales panel. It starts with no lines, while OrderKey, Header and
            // Picture stay null.
            Contents = new SalesPanelOrder();
        }
        
        /// <summary>
        /// Order key.
        /// </summary>
        [DataMember]
        public string OrderKey { get; set; }

        /// <summary>
        /// Row string with order number, order date, seq id.
        /// </summary>
        [DataMember]
        public string Header { get; set; }

        /// <summary>
        /// Whether the order is selected.
        /// </summary>
        [DataMember]
        public bool IsSelected { get; set; }
        /// <summary>
        /// Order picture.
        /// </summary>
        [DataMember]
        public string Picture { get; set; }

        /// <summary>
        /// The order's contents.
        /// </summary>
        [DataMember]
        public SalesPanelOrder Contents { get; set; }
    }
}
