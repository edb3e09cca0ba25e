using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a sub item line.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class SalesPanelLine {
        #region Model properties

        /// <summary>
        /// The line's text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// The line's price.
        /// </summary>
        [DataMember]
        public string Price { get; set; }

        /// <summary>
        /// The line's font.
        /// </summary>
        [DataMember]
        public Font Font { get; set; }


        /// <summary>
        /// The line's font color.
        /// </summary>
        [DataMember]
        public string FontColor { get; set; }

        /// <summary>
        /// Whether the line has a separator.
        /// </summary>
        [DataMember]
        public bool HasSeparator { get; set; }

        #endregion
    }
}
