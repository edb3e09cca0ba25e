/*
 * Collects the settings of an outage screen. It has text containers for the title, search filters,
 * search bar, frame headers, labels and buttons, plus two flags, a nested OutageItemsSection and
 * two separate fonts. A static OutageDefaultFont is built once, before the first OutageSection is
 * constructed. 15 of the 25 text containers are given it as their Font. The other containers have
 * an empty initializer and keep whatever Font TextContainerSection gives them.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Sections;
using System.Drawing;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.Outage
{
    public class OutageSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// Every instance field is readonly and set once in the constructor; OutageDefaultFont is
        /// the only static member.
        /// </summary>
        public readonly TextContainerSection OutageScreenTitleSection;
        public readonly TextContainerSection OutageSearchStationGrpSection;
        public readonly TextContainerSection OutageSearchCodeSection;
        public readonly TextContainerSection OutageSearchGrpSection;
        public readonly TextContainerSection OutageSearchIngrSection;
        public readonly TextContainerSection OutageSearchProdSection;
        public readonly TextContainerSection OutageSearchSizeSection;
        public readonly TextContainerSection OutageSearchBarLabelSection;
        public readonly TextContainerSection OutageSearchBarButtonSection;
        public readonly TextContainerSection OutageTopButtonSection;
        public readonly TextContainerSection OutageBottomButtonSection;
        public readonly TextContainerSection OutageSelectFrameHeaderSection;
        public readonly TextContainerSection OutageFrameHeaderSection;
        public readonly BooleanParameter GrayOutageProducts;
        public readonly TextContainerSection OutageLabelSection;
        public readonly BooleanParameter OutageShowStationGroupButtons;

        public readonly OutageItemsSection OutageItemsSection;

        public readonly FontSection OutageSearchBarFont;
        public readonly FontSection OutagePreFilterFont;

        /// <summary>
        /// Every container below that sets Font = OutageDefaultFont receives this one instance,
        /// with its key "Font" and its ARIAL 12px bold defaults.
        /// </summary>
        public readonly static FontSection OutageDefaultFont = new FontSection("Font", "")
        {
            Family = { DefaultValue = "ARIAL" },
            Size = { DefaultValue = "12px" },
            Weight = {
                    DefaultValue = FontWeight.Bold.ToString()
                },
        };


        public readonly TextContainerSection LabelFramePreFilterSection;
        public readonly TextContainerSection LabelFrameSelSection;
        public readonly TextContainerSection LabelFrameOutSection;
        public readonly TextContainerSection ActivationLabelFrameOutSection;
        public readonly TextContainerSection ActivationLabelFrameActSection;
        public readonly TextContainerSection MoveAllButtonSection;
        public readonly TextContainerSection MoveSelectedButtonSection;
        public readonly TextContainerSection ClearAllButtonSection;
        public readonly TextContainerSection ClearSelectedButtonSection;
        public readonly TextContainerSection OkButtonSection;
        public readonly TextContainerSection CancelButtonSection;

        public OutageSection(string name, string description)
            : base(name, description)
        {
            // The empty initializer assigns nothing, so the title does not take the shared outage
            // font.
            this.OutageScreenTitleSection = new TextContainerSection("OutageScreenTitleSection", "OutageScreenTitleSection")
            {
            };

            // This and the following search, header and Ok/Cancel containers are each handed the
            // same static OutageDefaultFont.
            this.OutageSearchStationGrpSection = new TextContainerSection("OutageSearchStationGrpSection", "OutageSearchStationGrpSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchCodeSection = new TextContainerSection("OutageSearchCodeSection", "OutageSearchCodeSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchGrpSection = new TextContainerSection("OutageSearchGrpSection", "OutageSearchGrpSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchIngrSection = new TextContainerSection("OutageSearchIngrSection", "OutageSearchIngrSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchProdSection = new TextContainerSection("OutageSearchProdSection", "OutageSearchProdSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchSizeSection = new TextContainerSection("OutageSearchSizeSection", "OutageSearchSizeSection")
            {
                Font = OutageDefaultFont,
            };

            // The key is "OutageSearchBarSection", without Label, so stored settings for this
            // field use that name.
            this.OutageSearchBarLabelSection = new TextContainerSection("OutageSearchBarSection", "OutageSearchBarSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSearchBarButtonSection = new TextContainerSection("OutageSearchBarButtonSection", "OutageSearchBarButtonSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageTopButtonSection = new TextContainerSection("OutageTopButtonSection", "OutageTopButtonSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageBottomButtonSection = new TextContainerSection("OutageBottomButtonSection", "OutageBottomButtonSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageSelectFrameHeaderSection = new TextContainerSection("OutageSelectFrameHeaderSection", "OutageSelectFrameHeaderSection")
            {
                Font = OutageDefaultFont,
            };

            this.OutageFrameHeaderSection = new TextContainerSection("OutageFrameHeaderSection", "OutageFrameHeaderSection")
            {
                Font = OutageDefaultFont,
            };

            // Both flags default to true, so outage products are grayed and station group buttons
            // are shown unless configuration sets them to false.
            this.GrayOutageProducts = new BooleanParameter("GrayOutageProducts", "GrayOutageProducts") { DefaultValue = true };

            this.OutageLabelSection = new TextContainerSection("OutageLabelSection", "OutageLabelSection")
            {
            };

            // This key starts with a lowercase letter, unlike the other keys in this section.
            this.OutageShowStationGroupButtons = new BooleanParameter("outageShowStationGroupButtons", "outageShowStationGroupButtons") { DefaultValue = true };

            // OutageItemsSection brings its own Font and AlertFont, separate from
            // OutageDefaultFont even though their defaults match.
            this.OutageItemsSection = new OutageItemsSection("OutageItemsSection", "OutageItemsSection");

            // The search bar and pre-filter fonts are separate FontSection objects with the same
            // ARIAL 12px bold defaults as the shared font, so they can be configured apart from
            // it.
            this.OutageSearchBarFont = new FontSection("OutageSearchBarFont", "Outage Search Bar Font")
            {
                Family = { DefaultValue = "ARIAL" },
                Size = { DefaultValue = "12px" },
                Weight = { 
                    DefaultValue = FontWeight.Bold.ToString()
                },
            };

            this.OutagePreFilterFont = new FontSection("OutagePreFilterFont", "Outage PreFilter Font")
            {
                Family = { DefaultValue = "ARIAL" },
                Size = { DefaultValue = "12px" },
                Weight = { 
                    DefaultValue = FontWeight.Bold.ToString()
                },
            };

            // Of the label frames, only the pre-filter one gets the shared font; the selection,
            // outage and activation label frames below keep their own.
            this.LabelFramePreFilterSection = new TextContainerSection("LabelFramePreFilterSection", "LabelFramePreFilterSection")
            {
                Font = OutageDefaultFont,
            };

            this.LabelFrameSelSection = new TextContainerSection("LabelFrameSelSection", "LabelFrameSelSection")
            {
            };

            this.LabelFrameOutSection = new TextContainerSection("LabelFrameOutSection", "LabelFrameOutSection")
            {
            };

            this.ActivationLabelFrameOutSection = new TextContainerSection("ActivationLabelFrameOutSection", "ActivationLabelFrameOutSection")
            {
            };

            this.ActivationLabelFrameActSection = new TextContainerSection("ActivationLabelFrameActSection", "ActivationLabelFrameActSection")
            {
            };

            // The move and clear buttons get no font assignment, while the Ok and Cancel buttons
            // after them do.
            this.MoveAllButtonSection = new TextContainerSection("MoveAllButtonSection", "MoveAllButtonSection")
            {
            };

            this.MoveSelectedButtonSection = new TextContainerSection("MoveSelectedButtonSection", "MoveSelectedButtonSection")
            {
            };

            this.ClearAllButtonSection = new TextContainerSection("ClearAllButtonSection", "ClearAllButtonSection")
            {
            };

            this.ClearSelectedButtonSection = new TextContainerSection("ClearSelectedButtonSection", "ClearSelectedButtonSection")
            {
            };

            this.OkButtonSection = new TextContainerSection("OkButtonSection", "OkButtonSection")
            {
                Font = OutageDefaultFont,
            };

            this.CancelButtonSection = new TextContainerSection("CancelButtonSection", "CancelButtonSection")
            {
                Font = OutageDefaultFont,
            };
        }

    }
}
