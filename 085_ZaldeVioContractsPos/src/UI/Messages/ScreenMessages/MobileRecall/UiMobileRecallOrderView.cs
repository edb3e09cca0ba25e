/*
 * Mobile recall order view message carrying an order index, an invalid-items flag and the order's
 * text lines; the constructor sets none, so Lines is null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.MobileRecall
{
    public class UiMobileRecallOrderView : UiMessageBase
    {
        public const string SubTopic = "MobileRecallOrderView";

        public UiMobileRecallOrderView(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public bool HasInvalidItems { get; set; }

        [DataMember]
        public IEnumerable<string> Lines { get; set; }
    }
}
