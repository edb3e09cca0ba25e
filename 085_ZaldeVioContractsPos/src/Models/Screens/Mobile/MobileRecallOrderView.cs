/*
 * Display form of a recalled order, with its index, whether any item is invalid, and the text
 * lines to show.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZaldeVio.Contracts.Pos.Models.Screens.Mobile
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MobileRecallOrderView
    {
        [System.Runtime.Serialization.DataMember]
        public int Index { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool HasInvalidItems { get; set; }
        /// <summary>
        /// Typed as IEnumerable, so a lazy sequence assigned here is enumerated again on each read
        /// and at serialization.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public IEnumerable<string> Lines { get; set; }
    }
}
