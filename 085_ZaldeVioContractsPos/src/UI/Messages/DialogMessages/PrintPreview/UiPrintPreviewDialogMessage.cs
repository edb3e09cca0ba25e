/*
 * Print preview dialog message under the PrintPreviewDialog sub-topic; it adds only a Message
 * text, null until set, to the dialog base's button list.
 */
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.PrintPreview
{
    [System.Serializable]
    public class UiPrintPreviewDialogMessage : UiDialogBaseMessage
    {
        public const string SubTopic = "PrintPreviewDialog";

        public UiPrintPreviewDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public TextContainer Message { get; set; }
    }
}
