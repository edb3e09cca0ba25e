using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Sections;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.ScreenGrillPanel
{
    /// <summary>
    /// This section represents the elements screens section
    /// </summary>
    public class ScreenGrillPanelSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// Read only holders that allows the user to access a private members easily
        /// </summary>
        public readonly ScreenGrillPanelTabPanelSection TabPanel = new ScreenGrillPanelTabPanelSection("TabPanel", "Tab panel configuration");
        /// <summary>
        /// Both child sections are built in field initializers, so they exist before the
        /// constructor body runs. Their names "TabPanel" and "ItemsPanel" are the keys used for
        /// lookup.
        /// </summary>
        public readonly ScreenGrillPanelItemsPanelSection ItemsPanel = new ScreenGrillPanelItemsPanelSection("ItemsPanel", "Items panel configuration");

        /// <summary>
        /// The constructor that will define the name and the description of this section
        /// </summary>
        /// <param name="name">The section's name</param>
        /// <param name="description">The section's description</param>
        public ScreenGrillPanelSection(string name, string description)
            : base(name, description)
        {
        }
    }
}
