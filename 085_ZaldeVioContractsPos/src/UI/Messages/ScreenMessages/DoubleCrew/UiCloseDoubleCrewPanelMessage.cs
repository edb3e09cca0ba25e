/*
 * Field-less message under the CloseDoubleCrewPanel sub-topic; its meaning rests only on
 * sub-topic, node name and POS id.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.DoubleCrew
{
    public class UiCloseDoubleCrewPanelMessage : UiMessageBase
    {
        public const string SubTopic = "CloseDoubleCrewPanel";

        public UiCloseDoubleCrewPanelMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
