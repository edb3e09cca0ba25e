/*
 * ScPwd discount message under the UiScPwdDiscount sub-topic carrying one ScPwdDialogMode value,
 * which is the enum's zero value until set.
 */
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScPwdDiscount
{
    public class UiScPwdDiscount : UiMessageBase
    {
        public const string SubTopic = "UiScPwdDiscount";
        public UiScPwdDiscount(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public ScPwdDialogMode ScPwdDialogMode { get; set; }
    }
}
