/*
 * A serializable contract with an optional timeout, a title, warning text, and a button title
 * paired with a text for each of four choices: roll back, store-wide roll back, close and cancel.
 * It holds data only and checks none of it.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.EmergencyRollback
{
    [Serializable]
    [DataContract]
    public class EmergencyRollbackDialog
    {
        [DataMember]
        public TimeSpan? Timeout { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string WarningText { get; set; }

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
