using System.Drawing;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Sections;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.ScreenGrillPanel
{
    /// <summary>
    /// Display the items panel section
    /// </summary>
    public class ScreenGrillPanelItemsPanelSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// The background color of the items panel
        /// </summary>
        public ColorParameter BackgroundColor;
        /// <summary>
        /// No default is set here, so the group line color falls back to whatever ColorParameter
        /// gives when none is configured.
        /// </summary>
        public ColorParameter GroupLineColor;

        /// <summary>
        /// The group header (Sell, Qty, Price) text container
        /// </summary>
        public TextContainerSection Header;

        /// <summary>
        /// The item name text container
        /// </summary>
        public TextContainerSection Name;

        /// <summary>
        /// The item price text container
        /// </summary>
        public TextContainerSection Price;

        /// <summary>
        /// The constructor that will define the name and the description of this section
        /// </summary>
        /// <param name="name">The section's name</param>
        /// <param name="description">The section's description</param>
        public ScreenGrillPanelItemsPanelSection(string name, string description)
            : base(name, description)
        {
            // This is an opaque light grey (alpha 255). The header, name and price labels below
            // use the same value, so they blend with the panel. Changing one without the others
            // leaves visible label boxes.
            this.BackgroundColor = new ColorParameter("BackgroundColor", "The background color of the items panel") { DefaultValue = Color.FromArgb(255, 211, 208, 200) };
            // This color marks where a new group of items starts in the list.
            this.GroupLineColor = new ColorParameter("GroupLineColor", "The color of the group line that identify where a group starts");

            // The three label sections differ only in horizontal alignment: header centred, name
            // left, price right. Each alignment default is stored as the enum's name string, such
            // as "Middle", so a configured value has to match one of those names.
            this.Header = new TextContainerSection("Header", "The configuration to the header labels")
            {
                BackgroundColor = { DefaultValue = Color.FromArgb(255, 211, 208, 200) },
                VerticalAlign = { DefaultValue = VerticalAlign.Middle.ToString() },
                HorizontalAlign = { DefaultValue = HorizontalAlign.Center.ToString() },
            };

            this.Name = new TextContainerSection("Name", "The configuration to the item name label")
            {
                BackgroundColor = { DefaultValue = Color.FromArgb(255, 211, 208, 200) },
                VerticalAlign = { DefaultValue = VerticalAlign.Middle.ToString() },
                HorizontalAlign = { DefaultValue = HorizontalAlign.Left.ToString() },
            };

            this.Price = new TextContainerSection("Price", "The configuration to the item price label")
            {
                BackgroundColor = { DefaultValue = Color.FromArgb(255, 211, 208, 200) },
                VerticalAlign = { DefaultValue = VerticalAlign.Middle.ToString() },
                HorizontalAlign = { DefaultValue = HorizontalAlign.Right.ToString() },
            };
        }
    }
}
