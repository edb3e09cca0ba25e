/*
 * Base for dialog messages that adds a button list, forwarding sub-topic, node name and POS id
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages
{
    [System.Serializable]
    public class UiDialogBaseMessage : UiMessageBase
    {
        public UiDialogBaseMessage(string subTopic, string nodeName, int posId) : base(subTopic, nodeName, posId)
        {
            // An empty sequence rather than null lets a dialog with no buttons be enumerated
            // directly.
            Buttons = Enumerable.Empty<Button>();
        }

        public IEnumerable<Button> Buttons { get; set; }
    }
}
