using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenGrillPanel
{
    /// <summary>
    /// Grill panel contents, made of tabs, header texts and item rows.
    /// </summary>
    public class UiScreenGrillPanelMessage : UiMessageBase
    {
        public const string SubTopic = "ScreenGrillPanel";

        public UiScreenGrillPanelMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
            // All three sequences start empty, so a panel sent without data never carries null
            // collections.
            Tabs = Enumerable.Empty<UiScreenGrillPanelTab>();
            // Header is a sequence of texts. This class does not tie their count to Items.
            Header = Enumerable.Empty<TextContainer>();
            Items = Enumerable.Empty<UiScreenGrillPanelItem>();
        }

        /// <summary>
        /// Gets or 
        /// sets the tabs
        /// </summary>
        public IEnumerable<UiScreenGrillPanelTab> Tabs { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the header
        /// </summary>
        public IEnumerable<TextContainer> Header { get; set; }
        /// <summary>
        /// Gets or 
        /// sets the items
        /// </summary>
        public IEnumerable<UiScreenGrillPanelItem> Items { get; set; }
    }
}
