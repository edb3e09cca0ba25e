/*
 * Serializable sales panel styling: colours as strings, a border flag, a Direction string, and
 * five text-container configs for the header, normal, selected and voided items, and tender info.
 */
using System;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs
{
    [Serializable]
    public class UiSalesPanelConfig
    {
        /// <summary>
        /// Creates all five text-container configs so none starts null. The colour strings and
        /// Direction start null, and ShowBorder starts false, until they are set.
        /// </summary>
        public UiSalesPanelConfig()
        {
            Header = new Common.Models.Config.TextContainerConfig();
            Item = new Common.Models.Config.TextContainerConfig();
            SelectedItem = new Common.Models.Config.TextContainerConfig();
            VoidedItem = new Common.Models.Config.TextContainerConfig();
            TenderInfo = new Common.Models.Config.TextContainerConfig();
        }

        public string BackgroundColor { get; set; }

        public string BorderColor { get; set; }

        public bool ShowBorder { get; set; }

        public string GroupLineColor { get; set; }

        /// <summary>
        /// Kept as a free string; this class defines no allowed values for it.
        /// </summary>
        public string Direction { get; set; }

        public string CurrencyColor { get; set; }

        public Common.Models.Config.TextContainerConfig Header { get; set; }

        public Common.Models.Config.TextContainerConfig Item { get; set; }

        public Common.Models.Config.TextContainerConfig SelectedItem { get; set; }

        public Common.Models.Config.TextContainerConfig VoidedItem { get; set; }

        public Common.Models.Config.TextContainerConfig TenderInfo { get; set; }

        /// <summary>
        /// These two colours sit alongside the SelectedItem text config, so selected styling comes
        /// from both places.
        /// </summary>
        public string SelectedBackgroundColor { get; set; }

        public string SelectedTextColor { get; set; }
    }
}
