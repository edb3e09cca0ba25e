/*
 * Emergency rollback screen message carrying only display strings: a title, a warning, and a
 * button title with accompanying text for each of four actions: rollback, store-wide rollback,
 * close and cancel.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.EmergencyRollback
{
    public class UiEmergencyRollback : UiMessageBase
    {
        public const string SubTopic = "EmergencyRollback";

        public UiEmergencyRollback(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string WarningText { get; set; }

        /// <summary>
        /// Fields come in ButtonTitle and Text pairs, one pair per action; none is initialized, so
        /// each is null until set.
        /// </summary>
        [DataMember]
        public string RollBackButtonTitle { get; set; }

        [DataMember]
        public string RollBackText { get; set; }

        [DataMember]
        public string StoreWideRollBackButtonTitle { get; set; }

        [DataMember]
        public string StoreWideRollBackText { get; set; }

        [DataMember]
        public string CloseButtonTitle { get; set; }

        [DataMember]
        public string CloseText { get; set; }

        [DataMember]
        public string CancelButtonTitle { get; set; }

        [DataMember]
        public string CancelText { get; set; }
    }
}
