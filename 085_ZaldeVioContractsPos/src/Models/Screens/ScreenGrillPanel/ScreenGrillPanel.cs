using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel {
    /// <summary>
    /// Model representation of a Grill panel.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenGrillPanel {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenGrillPanel"/> class.
        /// </summary>
        public ScreenGrillPanel() {
            // Tabs and Items start as empty sequences. Header is not initialised and stays null
            // until assigned, so readers must handle a null Header.
            Tabs = Enumerable.Empty<ScreenGrillPanelTab>();
            Items = Enumerable.Empty<ScreenGrillPanelItem>();
        }

        /// <summary>
        /// List of available tabs in the grill panel.
        /// </summary>
        [DataMember]
        public IEnumerable<ScreenGrillPanelTab> Tabs { get; set; }

        /// <summary>
        /// List of available header info in the grill panel.
        /// </summary>
        [DataMember]
        public IEnumerable<TextContainer> Header { get; set; }

        /// <summary>
        /// List of available items in the grill panel.
        /// </summary>
        [DataMember]
        public IEnumerable<ScreenGrillPanelItem> Items { get; set; }
    }
}
