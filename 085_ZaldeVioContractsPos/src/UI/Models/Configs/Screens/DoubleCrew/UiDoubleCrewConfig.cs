/*
 * Holds the double crew screen settings: next, previous and serve buttons, plus a Normal style and
 * an Alert style. Each style has a background color and five text settings. The file also defines
 * UiDynamicCrewPanelConfig, a visibility flag plus message text, which UiGeneralConfigMessage
 * holds next to DoubleCrew.
 */
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.DoubleCrew
{
    public class UiDoubleCrewConfig
	{
        public UiDoubleCrewConfig()
        {
            // These are plain Button models with no command field, unlike the numpad keys.
            ButtonNext = new Button();
            ButtonPrevious = new Button();
            ButtonServe = new Button();
            // Normal and Alert are separate instances, so changing one mode's colors leaves the
            // other unchanged.
            Normal = new UiDoubleCrewModeConfig();
            Alert = new UiDoubleCrewModeConfig();
        }

        public Button ButtonNext { get; set; }
        public Button ButtonPrevious { get; set; }
        public Button ButtonServe { get; set; }

        public UiDoubleCrewModeConfig Normal { get; set; }
        public UiDoubleCrewModeConfig Alert { get; set; }
    }

    public class UiDoubleCrewModeConfig
	{
        public UiDoubleCrewModeConfig()
        {
            OrderIndicator = new TextContainerConfig();
            Header = new TextContainerConfig();
            Item = new TextContainerConfig();
            VoidedItem = new TextContainerConfig();
            TenderInfo = new TextContainerConfig();
        }
		
        public string BackgroundColor { get; set; }
		
        public TextContainerConfig OrderIndicator { get; set; }
		
        public TextContainerConfig Header { get; set; }
		
        public TextContainerConfig Item { get; set; }

        public TextContainerConfig VoidedItem { get; set; }

        public TextContainerConfig TenderInfo { get; set; }
    }

    public class UiDynamicCrewPanelConfig
	{
        public UiDynamicCrewPanelConfig()
        {
            Message = new TextContainerConfig();
        }

        /// <summary>
        /// Defaults to false until the config sets it.
        /// </summary>
        public bool Visible { get; set; }

        public TextContainerConfig Message { get; set; }
    }
}
