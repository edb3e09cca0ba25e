using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a sales panel sub item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesPanelSubItem : SalesPanelLine {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPanelSubItem"/> class.
        /// </summary>
        public SalesPanelSubItem() {
            // Sub items can hold further lines, including other sub items, so the nesting under an
            // order line has no fixed depth.
            SubItems = Enumerable.Empty<SalesPanelLine>();
        }

        /// <summary>
        /// List of <see cref="SalesPanelLine"/>s present in the item.
        /// </summary>
        [DataMember]
        public IEnumerable<SalesPanelLine> SubItems { get; set; }
    }
}
