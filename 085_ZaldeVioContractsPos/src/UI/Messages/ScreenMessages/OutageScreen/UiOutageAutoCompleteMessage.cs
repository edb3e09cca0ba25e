/*
 * Serializable message under the OutageAutoComplete sub-topic that adds no fields to the message
 * base.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.OutageScreen
{
    [System.Serializable]
    public class UiOutageAutoCompleteMessage : UiMessageBase
    {
        public const string SubTopic = "OutageAutoComplete";

        public UiOutageAutoCompleteMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }


    }

    
}
