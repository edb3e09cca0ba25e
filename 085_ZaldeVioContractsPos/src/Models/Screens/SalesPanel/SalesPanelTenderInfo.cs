using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel {
    /// <summary>
    /// Model representation of a sales panel item tender info.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SalesPanelTenderInfo : SalesPanelLine{
        /// <summary>
        /// Symbol for this currency
        /// </summary>
        [DataMember]
        public TextContainer CurrencySymbol { get; set; }
    }
}
