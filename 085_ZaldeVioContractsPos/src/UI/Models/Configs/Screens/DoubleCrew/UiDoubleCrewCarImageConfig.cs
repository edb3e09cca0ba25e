/*
 * Styles the double crew car image view in two modes, Normal and Alert. Each mode has a background
 * color and text settings for items, voided items and tender info.
 */
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.DoubleCrew
{
    public class UiDoubleCrewCarImageConfig
	{
        public UiDoubleCrewCarImageConfig()
		{
            Normal = new UiDoubleCrewCarImageModeConfig();
            Alert = new UiDoubleCrewCarImageModeConfig();
		}

        public UiDoubleCrewCarImageModeConfig Normal { get; set; }

        public UiDoubleCrewCarImageModeConfig Alert { get; set; }
    }

    /// <summary>
    /// Unlike UiDoubleCrewModeConfig, this has no OrderIndicator or Header text. BackgroundColor
    /// starts null, and the three text settings start as defaults.
    /// </summary>
    public class UiDoubleCrewCarImageModeConfig
	{
        public UiDoubleCrewCarImageModeConfig()
        {
            Item = new TextContainerConfig();
            VoidedItem = new TextContainerConfig();
            TenderInfo = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }
		
        public TextContainerConfig Item { get; set; }

        public TextContainerConfig VoidedItem { get; set; }

        public TextContainerConfig TenderInfo { get; set; }
    }
}
