/*
 * Field-less message under the CloseDialog sub-topic; only its sub-topic, node name and POS id
 * reach the base.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.DialogMessages
{
    [System.Serializable]
    public class UiCloseDialogMessage : UiMessageBase
    {
        public const string SubTopic = "CloseDialog";

        public UiCloseDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
