/*
 * Field-less message under the CloseEditOutageDialog sub-topic, carrying only sub-topic, node name
 * and POS id.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen
{
    public class UiCloseEditOutageDialogMessage : UiMessageBase
    {
        public const string SubTopic = "CloseEditOutageDialog";
        public UiCloseEditOutageDialogMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
