/*
 * Carries the current values for one POS's panel indicator area under the "PanelIndicator"
 * sub-topic. The constructor only forwards routing data, so every value starts null until the
 * sender sets it. Most values are preformatted strings, OrderTime and Message use model types, and
 * OperationIcon is typed as object.
 */
using System;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.PanelIndicator;

namespace ZaldeVio.Contracts.Pos.UI.Messages
{
    [Serializable]
    public class UiPanelIndicatorMessage : UiMessageBase
    {
        public const String SubTopic = "PanelIndicator";

        public UiPanelIndicatorMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public UiOrderTimerIndicator OrderTime { get; set; }
        public object OperationIcon { get; set; }
        public string OrderMemory { get; set; }
        public string Operator { get; set; }
        public string Quantity { get; set; }
        public string Dimension { get; set; }
        public string TerminalId { get; set; }
        public string PodMode { get; set; }
        public string StoredOrders { get; set; }
        public string CashDrawerStatus { get; set; }

        public UiMessageIndicator Message { get; set; }
    }
}
