using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a sales panel item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesPanelItem : SalesPanelLine {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPanelItem"/> class.
        /// </summary>
        public SalesPanelItem() {
            // SubItems is typed by the abstract SalesPanelLine, so one item can mix sub items and
            // tender info lines. It starts empty, not null, and Id starts at 0.
            SubItems = Enumerable.Empty<SalesPanelLine>();
        }

        #region Model properties

        /// <summary>
        /// Integer representing the sales panel item id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Flags whether the sales panel item is voided.
        /// </summary>
        [DataMember]
        public bool IsVoid { get; set; }

        /// <summary>
        /// Whether the item is selected.
        /// </summary>
        [DataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Whether the item is able to be selected.
        /// </summary>
        [DataMember]
        public bool IsSelectable { get; set; }

        /// <summary>
        /// List of <see cref="SalesPanelSubItem"/>s and <see cref="SalesPanelTenderInfo"/>s 
        /// present in the item.
        /// </summary>
        [DataMember]
        public IEnumerable<SalesPanelLine> SubItems { get; set; }

        #endregion
    }
}
