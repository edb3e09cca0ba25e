/*
 * Collects one style entry for each panel indicator, eleven in all, and the constructor creates
 * every entry. Only DateTime uses the derived UiDatetimeIndicatorConfig, so it is the only entry
 * with date and time formats.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.PanelIndicator
{
    [Serializable]
    public class UiPanelIndicatorConfig
    {
        public UiPanelIndicatorConfig()
        {
            OrderTime = new UiIndicatorConfig();
            OrderMemory = new UiIndicatorConfig();
            Operator = new UiIndicatorConfig();
            // UiPanelIndicatorMessage has no DateTime value. In the other direction, that
            // message's OperationIcon has no style entry here, so the two lists are not a
            // one-to-one match.
            DateTime = new UiDatetimeIndicatorConfig();
            Message = new UiIndicatorConfig();
            Quantity = new UiIndicatorConfig();
            Dimension = new UiIndicatorConfig();
            TerminalId = new UiIndicatorConfig();
            PodMode = new UiIndicatorConfig();
            StoredOrders = new UiIndicatorConfig();
            CashDrawerStatus = new UiIndicatorConfig();
        }

        public UiIndicatorConfig OrderTime { get; set; }

        public UiIndicatorConfig OrderMemory { get; set; }

        public UiIndicatorConfig Operator { get; set; }

        public UiDatetimeIndicatorConfig DateTime { get; set; }

        public UiIndicatorConfig Message { get; set; }

        public UiIndicatorConfig Quantity { get; set; }

        public UiIndicatorConfig Dimension { get; set; }

        public UiIndicatorConfig TerminalId { get; set; }

        public UiIndicatorConfig PodMode { get; set; }

        public UiIndicatorConfig StoredOrders { get; set; }

        public UiIndicatorConfig CashDrawerStatus { get; set; }
    }
}
