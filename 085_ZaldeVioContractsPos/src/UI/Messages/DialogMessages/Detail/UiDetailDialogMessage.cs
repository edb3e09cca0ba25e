/*
 * Detail dialog message listing UiDetailDialogOption entries; the options base starts Options and
 * Buttons empty, while Type defaults to its enum's zero value and the three texts stay null until
 * set.
 */
using ZaldeVio.Contracts.Pos.Common.Models;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.UI.Models.Dialogs.Detail;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.Detail
{
    public  class UiDetailDialogMessage : UiOptionsDialogBaseMessage<UiDetailDialogOption>
    {
        public const string SubTopic = "DetailDialog";

        public UiDetailDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public DetailDialogType Type { get; set; }
        public TextContainer Title { get; set; }
        public TextContainer Detail { get; set; }
        public TextContainer Info { get; set; }
    }
}
