/*
 * Field-less message under the CloseProductTaggingDialog sub-topic, carrying only sub-topic, node
 * name and POS id.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ProductTaggingDialog
{
    public class UiCloseProductTaggingDialog : UiMessageBase
    {
        public const string SubTopic = "CloseProductTaggingDialog";

        public UiCloseProductTaggingDialog(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
