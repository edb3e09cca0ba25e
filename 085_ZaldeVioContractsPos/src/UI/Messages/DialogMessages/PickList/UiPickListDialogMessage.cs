/*
 * Pick list dialog message whose Options hold UiPickListDialogOption entries; the options base
 * starts Options and Buttons empty, and Message stays null until the sender sets it.
 */
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.UI.Models.Dialogs.PickList;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.PickList
{
    [System.Serializable]
    public class UiPickListDialogMessage : UiOptionsDialogBaseMessage<UiPickListDialogOption>
    {
        public const string SubTopic = "PickListDialog";

        public UiPickListDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public TextContainer Message { get; set; }
    }
}
