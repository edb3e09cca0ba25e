/*
 * Groups the grill panel screen's settings into a tab panel part and an items panel part, both
 * created in the constructor.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenGrillPanel
{
    [Serializable]
    public class UiScreenGrillPanelConfig
    {
        public UiScreenGrillPanelConfig()
        {
            TabPanel = new UiScreenGrillPanelTabPanelConfig();
            ItemsPanel = new UiScreenGrillPanelItemsPanelConfig();
        }

        public UiScreenGrillPanelTabPanelConfig TabPanel { get; set; }

        public UiScreenGrillPanelItemsPanelConfig ItemsPanel { get; set; }
    }
}
