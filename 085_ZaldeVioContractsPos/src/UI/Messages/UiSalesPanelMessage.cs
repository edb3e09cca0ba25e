/*
 * Carries the sales panel state for one POS under the "SalesPanel" sub-topic. The header fields
 * are preformatted strings, and the message also holds a Position enum and the order model.
 */
using System;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;

namespace ZaldeVio.Contracts.Pos.UI.Messages
{
    [Serializable]
    public class UiSalesPanelMessage : UiMessageBase
    {
        public const String SubTopic = "SalesPanel";

        public UiSalesPanelMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public string OrderNumber { get; set; }
        public string EatInTakeOut { get; set; }
        public string ProductionSide { get; set; }
        public string OrderStartTime { get; set; }
        public string Quantity { get; set; }
        /// <summary>
        /// If the sender never sets this enum, it holds the enum's zero value rather than null.
        /// </summary>
        public SalesPanelPosition Position { get; set; }
        public UiSalesPanelOrder Order { get; set; }
    }
}
