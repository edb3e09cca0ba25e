/*
 * Defines the look and search limits of a recall screen: three font sizes and colors for the
 * recall, selected order, filter, search and staging area buttons. It also holds the arrow images,
 * an ordering method value and the character range for a search. The constructor creates every
 * child with its default. Nothing ties one value to another, so the minimum and maximum search
 * lengths, for example, are independent settings.
 */
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Contracts.Pos.Common.Enumerations;
using ZaldeVio.Contracts.Pos.Common.Sections;
using System.Drawing;

namespace ZaldeVio.Contracts.Pos.Configurations.Sections.Screens.MobileRecall
{
    public class MobileRecallSection : ConfigurationSectionHolder
    {
        /// <summary>
        /// No default is set for this one in the constructor, so the screen number depends on
        /// configuration or on what IntParameter yields when unset.
        /// </summary>
        public readonly IntParameter SearchKeyboardScreen; 
        public readonly FontSection LargeFont;
        public readonly FontSection MediumFont;
        public readonly FontSection SmallFont;
        public readonly ColorParameter BackColorRecallButton;
        public readonly ColorParameter FontColorRecallButton;
        public readonly ColorParameter BackColorSelectedOrderButton;
        public readonly StringParameter OrderingMethod;
        public readonly StringParameter UpArrowImage;
        public readonly StringParameter DownArrowImage;
        public readonly ColorParameter BackColorFilterButton;
        public readonly ColorParameter BackColorSearchButton;
        public readonly ColorParameter FontColorFilterSearchButton;
        public readonly IntParameter SearchMinChar;
        public readonly IntParameter SearchMaxChar;
        public readonly ColorParameter BackColorOrderStagingArea;

        /// <summary>
        /// Section constructor
        /// </summary>
        /// <param name="name">The section's name</param>
        /// <param name="description">The section's description</param>
        public MobileRecallSection(string name, string description)
            : base(name, description)
        {
            this.SearchKeyboardScreen = new IntParameter("searchMobileOrderKeyboardScreen", "The screen number that will be displayed on Search screen");
            // The three fonts share the Arial family and differ in size: 18px, 13px and 11px, with
            // only the large one bold. Sizes are strings with a px suffix, and weights are enum
            // names, so FontWeight.Bold.ToString() stores "Bold".
            this.LargeFont = new FontSection("recallByCodeLargeFont", "")
            {
                Family = { DefaultValue = "Arial" },
                Size = { DefaultValue = "18px" },
                Weight = { 
                DefaultValue = FontWeight.Bold.ToString()
            },
            };

            this.MediumFont = new FontSection("recallByCodeMediumFont", "")
            {
                Family = { DefaultValue = "Arial" },
                Size = { DefaultValue = "13px" },
                Weight = { 
                DefaultValue = FontWeight.Normal.ToString()
            },
            };

            this.SmallFont = new FontSection("recallByCodeSmallFont", "")
            {
                Family = { DefaultValue = "Arial" },
                Size = { DefaultValue = "11px" },
                Weight = { 
                DefaultValue = FontWeight.Normal.ToString()
            },
            };

            // These colors use the typed DefaultValue with System.Drawing colors, unlike
            // ButtonSection's named-color strings.
            this.BackColorRecallButton = new ColorParameter("backColorRecallButton", "The background color of the recall button") { DefaultValue = Color.White };
            this.FontColorRecallButton = new ColorParameter("fontColorRecallButton", "The font color of the recall button") { DefaultValue = Color.Black };
            this.BackColorSelectedOrderButton = new ColorParameter("backColorSelectedOrderlButton", "The background color of selected order button") { DefaultValue = Color.Cyan };
            // The default is the literal string "a"; its meaning is left to whatever reads this
            // parameter.
            this.OrderingMethod = new StringParameter("recallByCodeOrderingMethod", "The ordering method") { DefaultValue = "a" }; 
            // Neither arrow image has a default, so both depend on configuration.
            this.UpArrowImage = new StringParameter("MobileRecallUpArrow", "Image applied to up arrow button");
            this.DownArrowImage = new StringParameter("MobileRecallDownArrow", "Image applied to down arrow button");
            this.BackColorFilterButton = new ColorParameter("backColorFilterButton", "the background color of the filter button") { DefaultValue = Color.DarkBlue };
            this.BackColorSearchButton = new ColorParameter("backColorSearchButton", "The background color of search button") { DefaultValue = Color.Red };
            // White text stands out on both the dark blue filter button and the red search button.
            this.FontColorFilterSearchButton = new ColorParameter("fontColorFilterSearchButton", "The font color of the filter and search buttons") { DefaultValue = Color.White };
            // With the defaults, a search takes from 4 to 10 characters, so 3 typed characters
            // fall below the minimum. These two keys carry a different prefix from the rest of
            // this section.
            this.SearchMinChar = new IntParameter("foundationalCheckInSearchMinChar", "the minimum number of characters to execute search") { DefaultValue = 4 };
            this.SearchMaxChar = new IntParameter("foundationalCheckInSearchMaxChar", "the maximum number of characters to execute search") { DefaultValue = 10 };
            this.BackColorOrderStagingArea = new ColorParameter("backColorOrderStagingArea", "The background color of the button when the orders are available on the staging area") { DefaultValue = Color.Orange }; 
        }
    }
}
