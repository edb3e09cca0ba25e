/*
 * Field-less message under the CloseScPwdDiscount sub-topic, carrying only sub-topic, node name
 * and POS id.
 */
namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScPwdDiscount
{
    public class UiCloseScPwdDiscount : UiMessageBase
    {
        public const string SubTopic = "CloseScPwdDiscount";
        public UiCloseScPwdDiscount(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }
    }
}
