using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens.RecallByPreview {
    /// <summary>
    /// Model representation of a recall by preview.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RecallByPreview {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecallByPreview"/> class.
        /// </summary>
        public RecallByPreview() {
            // Orders starts empty rather than null, so a new preview enumerates as zero orders.
            Orders = Enumerable.Empty<RecallByPreviewOrder>();
        }

        #region Model properties

        /// <summary>
        /// List of recall by preview orders.
        /// </summary>
        [DataMember]
        public IEnumerable<RecallByPreviewOrder> Orders { get; set; }

        #endregion
    }
}
