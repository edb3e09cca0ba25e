/*
 * Plain message dialog sent under the MessageDialog sub-topic; Buttons start empty through the
 * dialog base and Message stays null until assigned.
 */
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages.Message
{
    [System.Serializable]
    public class UiMessageDialogMessage : UiDialogBaseMessage
    {
        public const string SubTopic = "MessageDialog";

        public UiMessageDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        public TextContainer Message { get; set; }
    }
}
