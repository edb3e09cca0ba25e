/*
 * Sends the title bar text for one POS under the "TitleBar" sub-topic. Text starts null because
 * the constructor only forwards routing data.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages
{
    [Serializable]
    public class UiTitleBarMessage : UiMessageBase
    {
        public const String SubTopic = "TitleBar";

        public UiTitleBarMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public TextContainer Text { get; set; }
    }
}
