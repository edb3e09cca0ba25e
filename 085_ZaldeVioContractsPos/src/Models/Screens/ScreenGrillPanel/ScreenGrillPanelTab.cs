using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel {
    /// <summary>
    /// Model representation of a screen grill panel tab.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenGrillPanelTab {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenGrillPanelTab"/> class.
        /// </summary>
        public ScreenGrillPanelTab() {
            // Text starts as an empty container and IsSelected as false, so a new tab is
            // unselected.
            Text = new TextContainer();
        }

        #region Public Properties

        /// <summary>
        /// Whether the tab has been selected.
        /// </summary>
        [DataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// The tab's text.
        /// </summary>
        [DataMember]
        public TextContainer Text { get; set; }

        #endregion
    }
}
