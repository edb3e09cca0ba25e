/*
 * Groups the per-screen settings (button price, on-screen numpad, recall-by-preview and grill
 * panel), and the constructor creates each one.
 */
using System;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenGrillPanel;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenNumpad;
using ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.PanelIndicator;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens
{
    [Serializable]
    public class UiScreenConfig
    {
        public UiScreenConfig()
        {
            ButtonPrice = new UiButtonPriceConfig();

            ScreenNumpad = new ScreenNumpad.UiScreenNumpadConfig();

            // RecallByPreview has no using directive here. This name resolves through the
            // enclosing Screens namespace to Screens.RecallByPreview, so removing the prefix would
            // break the build.
            RecallByPreview = new RecallByPreview.UiRecallByPreviewConfig();

            ScreenGrillPanel = new UiScreenGrillPanelConfig();
        }

        public UiButtonPriceConfig ButtonPrice { get; set; }

        public ScreenNumpad.UiScreenNumpadConfig ScreenNumpad { get; set; }

        public RecallByPreview.UiRecallByPreviewConfig RecallByPreview { get; set; }

        public UiScreenGrillPanelConfig ScreenGrillPanel { get; set; }
    }
}
