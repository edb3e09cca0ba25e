/*
 * Styles the grill panel's item list with background and group line colors, which start null, plus
 * header, name and price text settings, which start as defaults.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.ScreenGrillPanel
{
    [Serializable]
    public class UiScreenGrillPanelItemsPanelConfig
    {
        public UiScreenGrillPanelItemsPanelConfig()
        {
            Header = new TextContainerConfig();
            Name = new TextContainerConfig();
            Price = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }

        public string GroupLineColor { get; set; }

        public TextContainerConfig Header { get; set; }

        public TextContainerConfig Name { get; set; }

        public TextContainerConfig Price { get; set; }
    }
}
