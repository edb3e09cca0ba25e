using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenGrillPanel
{
    /// <summary>
    /// A tab of the grill panel, holding its text and whether it is selected.
    /// </summary>
    public class UiScreenGrillPanelTab
    {
        /// <summary>
        /// Indicates whether or not group button is selected
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the text
        /// </summary>
        public TextContainer Text { get; set; }

        /// <summary>
        /// Leaves IsSelected false and Text null.
        /// </summary>
        public UiScreenGrillPanelTab()
        {
        }
    }
}
