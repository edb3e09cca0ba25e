/*
 * Double-crew panel that pairs an order with a picture sent as a Base64 string; unlike DoubleCrew,
 * it gives Order no default.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew
{
    [Serializable]
    [DataContract]
    public class DoubleCrewCarImage : DoubleCrewPanelBase
    {
        [DataMember]
        public ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel.SalesPanelOrder Order { get; set; }

        [DataMember]
        public string Base64Picture { get; set; }
    }
}
