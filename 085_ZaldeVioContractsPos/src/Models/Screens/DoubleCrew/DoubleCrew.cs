/*
 * Data contract for a double-crew screen panel that adds order details, selection counters and
 * timing to the mode and order key it inherits from DoubleCrewPanelBase.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;
namespace ZaldeVio.Contracts.Pos.Models.Screens.DoubleCrew
{
    [Serializable]
    [DataContract]
    public class DoubleCrew : DoubleCrewPanelBase
    {
        public DoubleCrew()
        {
            // A newly built instance always has a non-null Order, but DataContractSerializer skips
            // constructors, so a deserialized one can still have a null Order.
            Order = new ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel.SalesPanelOrder();
        }

        [DataMember]
        public ZaldeVio.Contracts.Pos.Models.Screens.SalesPanel.SalesPanelOrder Order { get; set; }
        [DataMember]
        public string ProductionSide { get; set; }
        [DataMember]
        public string SaleType { get; set; }
        [DataMember]
        public string OrderId { get; set; }
        [DataMember]
        public DateTime? LastAddedItemTime { get; set; }
        [DataMember]
        public int OrderSelected { get; set; }
        [DataMember]
        public int OrdersQuantity { get; set; }
    }
}
