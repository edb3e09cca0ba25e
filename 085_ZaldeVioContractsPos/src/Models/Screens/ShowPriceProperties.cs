using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Screens {
    /// <summary>
    /// Screen show price properties
    /// </summary>
    [Serializable]
    [DataContract]
    public class ShowPriceProperties {
        /// <summary>
        /// Product code
        /// </summary>
        [DataMember]
        public string ProductCode { get; set; }
        /// <summary>
        /// Price
        /// </summary>
        [DataMember]
        public string Price { get; set; }
    }
}
