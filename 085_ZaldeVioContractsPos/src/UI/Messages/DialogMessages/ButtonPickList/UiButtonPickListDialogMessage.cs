/*
 * Button pick list dialog message; the dialog base starts Buttons empty, while Message and Title
 * stay null until the sender sets them.
 */
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.ButtonPickList
{
    [System.Serializable]
    public class UiButtonPickListDialogMessage : UiDialogBaseMessage
    {
        public const string SubTopic = "ButtonPickListDialog";

        public UiButtonPickListDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public TextContainer Message { get; set; }
        public TextContainer Title { get; set; }
    }
}
