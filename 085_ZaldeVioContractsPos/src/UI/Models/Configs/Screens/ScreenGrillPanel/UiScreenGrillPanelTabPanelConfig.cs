/*
 * Styles the grill panel's tab strip with a background color, which starts null, and separate text
 * settings for ordinary tabs and the selected tab.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenGrillPanel
{
    [Serializable]
    public class UiScreenGrillPanelTabPanelConfig
    {
        public UiScreenGrillPanelTabPanelConfig()
        {
            Tab = new TextContainerConfig();
            SelectedTab = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }

        public TextContainerConfig Tab { get; set; }

        public TextContainerConfig SelectedTab { get; set; }
    }
}
