using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a Sales panel order.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesPanelOrder {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPanelOrder"/> class.
        /// </summary>
        public SalesPanelOrder() {
            // Lines starts as an empty list and accepts any SalesPanelLine subtype, so items and
            // other line kinds share one sequence.
            Lines = new List<SalesPanelLine>();
        }

        #region Model properties

        /// <summary>
        /// Represents the sales panel items.
        /// </summary>
        [DataMember]
        public IEnumerable<SalesPanelLine> Lines { get; set; }

        #endregion
    }
}
