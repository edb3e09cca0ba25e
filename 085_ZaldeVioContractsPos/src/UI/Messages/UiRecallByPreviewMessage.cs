/*
 * Sends the orders for one POS's recall-by-preview screen under the "RecallByPreview" sub-topic.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.RecallByPreview;

namespace ZaldeVio.Contracts.Pos.UI.Messages
{
    [Serializable]
    public class UiRecallByPreviewMessage : UiMessageBase
    {
        public const String SubTopic = "RecallByPreview";

        public UiRecallByPreviewMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public bool ShowDetails { get; set; }

        /// <summary>
        /// Starts null and ShowDetails starts false. Because this is an IEnumerable, enumerating it
        /// twice may run a lazy source twice.
        /// </summary>
        public IEnumerable<UiRecallByPreviewOrder> Orders { get; set; }
    }

}
