using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Sections;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.ScreenGrillPanel
{
    /// <summary>
    /// Tells the screen grill the current tab panel configuration
    /// </summary>
    public class ScreenGrillPanelTabPanelSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// The background color of the tab panel
        /// </summary>
        public readonly ColorParameter BackgroundColor = new ColorParameter("BackgroundColor", "The background color of the tab panel");

        /// <summary>
        /// The configuration of a tab
        /// </summary>
        public readonly TextContainerSection Tab = new TextContainerSection("Tab", "The configuration of a tab");

        /// <summary>
        /// The configuration of a tab when it is selected
        /// </summary>
        public readonly TextContainerSection SelectedTab = new TextContainerSection("SelectedTab", "The configuration of a tab when it is selected");

        /// <summary>
        /// The constructor that will define the name and the description of this section
        /// </summary>
        /// <param name="name">The section's name</param>
        /// <param name="description">The section's description</param>
        public ScreenGrillPanelTabPanelSection(string name, string description)
            : base(name, description)
        {
        }
    }
}
