/*
 * Mobile recall screen message carrying the recalled orders together with background image and
 * color, a local-search flag, search title and message, and a screen number.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Models.Screens.Mobile;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MobileRecall
{
    public class UiMobileRecallScreen : UiMessageBase
    {
        public const string SubTopic = "MobileRecallScreen";

        /// <summary>
        /// The constructor only forwards sub-topic, node name and POS id, so Orders is null rather
        /// than empty until a sender assigns it.
        /// </summary>
        public UiMobileRecallScreen(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public string BackgroundImage { get; set; }

        [DataMember]
        public IEnumerable<MobileRecallOrder> Orders { get; set; }

        [DataMember]
        public bool IsLocalSearch { get; set; }

        [DataMember]
        public string SearchTitle { get; set; }

        [DataMember]
        public string SearchMessage { get; set; }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }
    }
}
