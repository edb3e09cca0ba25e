/*
 * Field-less message under the CloseEmergencyRollback sub-topic, identified only by sub-topic,
 * node name and POS id.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.EmergencyRollback
{
    public class UiCloseEmergencyRollback : UiMessageBase
    {
        public const string SubTopic = "CloseEmergencyRollback";

        public UiCloseEmergencyRollback(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
