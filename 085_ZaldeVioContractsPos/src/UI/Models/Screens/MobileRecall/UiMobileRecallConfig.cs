/*
 * Settings for the mobile recall screen, marked for both [Serializable] and data-contract
 * serialization. The main class exposes each setting as a [DataMember]. The helper classes below
 * group related values: search length limits, scroll arrow images, three Font sizes for
 * recall-by-code, and the recall button colours.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.MobileRecall
{
    /// <summary>
    /// Nothing is created in a constructor here, so every reference-type member stays null until it
    /// is set or deserialized.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UiMobileRecallConfig
    {
        [DataMember]
        public int SearchKeyboardScreen { get; set; }

        [DataMember]
        public RecallByCodeFont RecallByCodeFonts { get; set; }

        [DataMember]
        public MobileRecallButton RecallButton { get; set; }

        [DataMember]
        public ScrollImage ScrollImage { get; set; }

        [DataMember]
        public string BackColorSelectedOrderButton { get; set; }

        [DataMember]
        public string BackColorSearchButton { get; set; }

        [DataMember]
        public string BackColorOrderStagingArea { get; set; }

        /// <summary>
        /// Held as a free string; no allowed values are defined in this class.
        /// </summary>
        [DataMember]
        public string OrderingMethod { get; set; }

        [DataMember]
        public SearchCharacters SearchCharacters { get; set; }
    }

    /// <summary>
    /// Holds only the two limits; no code in this class ties the minimum to the maximum.
    /// </summary>
    public class SearchCharacters
    {
        public int SearchMinimunCharacters { get; set; }

        public int SearchMaximunCharacters { get; set; }
    }

    public class ScrollImage
    {
        public string UpArrowImage { get; set; }

        public string DownArrowImage { get; set; }
    }

    /// <summary>
    /// Three Font slots, one per size; none is created up front.
    /// </summary>
    public class RecallByCodeFont
    {
        public Font Small { get; set; }

        public Font Medium { get; set; }

        public Font Large { get; set; }
    }

    public class MobileRecallButton
    {
        public string BackgroundColor { get; set; }

        public string FontColor { get; set; }
    }
}
