using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Screens.ScreenGrillPanel {
    /// <summary>
    /// Model representation of a screen grill panel's item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ScreenGrillPanelItem {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenGrillPanelItem"/> class.
        /// </summary>
        public ScreenGrillPanelItem() {
            // Name and Price start as empty containers. Id, Image and ActionButton0 to
            // ActionButton3 stay null until assigned, so any action button may be absent.
            // HasSeparator starts false.
            Name = new TextContainer();
            Price = new TextContainer();
        }

        #region Public Members

        /// <summary>
        /// Represents the id of the item.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The item's image.
        /// </summary>
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// The item's text
        /// </summary>
        [DataMember]
        public TextContainer Name { get; set; }
        
        /// <summary>
        /// Represents the action taken on first action button.
        /// </summary>
        [DataMember]
        public ScreenButton ActionButton0 { get; set; }

        /// <summary>
        /// Represents the action taken on second action button.
        /// </summary>
        [DataMember]
        public ScreenButton ActionButton1 { get; set; }

        /// <summary>
        /// Represents the action taken on third action button.
        /// </summary>
        [DataMember]
        public ScreenButton ActionButton2 { get; set; }

        /// <summary>
        /// Represents the action taken on fourth action button.
        /// </summary>
        [DataMember]
        public ScreenButton ActionButton3 { get; set; }

        /// <summary>
        /// The item's price.
        /// </summary>
        [DataMember]
        public TextContainer Price { get; set; }
        #endregion

        #region Model properties

        /// <summary>
        /// Represents if the item has a separator.
        /// </summary>
        [DataMember]
        public bool HasSeparator { get; set; }
        #endregion
    }
}
