/*
 * Outage screen update message carrying prefilters, available and selected outage items with their
 * total page counts, an append flag and a Type string.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.Models.Screens.Outage;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen
{
    [System.Serializable]
    public class UiUpdateOutageScreenMessage : UiMessageBase
    {
        public const string SubTopic = "UpdateOutageScreen";

        public UiUpdateOutageScreenMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        /// <summary>
        /// All three sequences stay null until assigned, since the constructor only forwards
        /// sub-topic, node name and POS id.
        /// </summary>
        public IEnumerable<string> PreFilters { get; set; }
        /// <summary>
        /// AvailableItems and SelectedItems each have their own total page count below.
        /// </summary>
        public IEnumerable<OutageItems> AvailableItems { get; set; }

        public IEnumerable<OutageItems> SelectedItems { get; set; }
        /// <summary>
        /// Check if we should append items
        /// </summary>
        public bool AppendItems { get; set; }
        
        /// <summary>
        /// Total pages
        /// </summary>
        public int AvailableItemsTotalPages { get; set; }

        /// <summary>
        /// Total pages
        /// </summary>
        public int SelectedItemsTotalPages { get; set; }
        
        /// <summary>
        /// OutageAvailableItems or OutageItemList
        /// </summary>
        public string Type { get; set; }
    }
}
