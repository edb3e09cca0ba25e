using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenGrillPanel
{
    /// <summary>
    /// One row of the grill panel. It has four fixed action button slots, numbered 0 to 3.
    /// </summary>
    public class UiScreenGrillPanelItem
    {
        /// <summary>
        /// Gets or 
        /// sets the identifier
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the image
        /// </summary>
        public string Image { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the name
        /// </summary>
        public TextContainer Name { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the action button
        /// </summary>
        public UiScreenButton ActionButton0 { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the action button
        /// </summary>
        public UiScreenButton ActionButton1 { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the action button
        /// </summary>
        public UiScreenButton ActionButton2 { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the action button
        /// </summary>
        public UiScreenButton ActionButton3 { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the price
        /// </summary>
        public TextContainer Price { get; set; }
        /// <summary>
        /// Gets or 
        /// sets a value indicating whether this instance has separator
        /// </summary>
        public bool HasSeparator { get; set; }

        /// <summary>
        /// Parameterless constructor that leaves every property at its default, with references
        /// null and HasSeparator false.
        /// </summary>
        public UiScreenGrillPanelItem()
        {
        }
    }
}
