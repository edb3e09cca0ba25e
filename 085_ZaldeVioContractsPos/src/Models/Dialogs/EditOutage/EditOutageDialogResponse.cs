/*
 * Result of the edit-outage dialog: the chosen display type and message, matching the dialog's own
 * fields, plus a BasicDialogCommand. Each property is a DataMember, so DataContractSerializer
 * writes all three.
 */
using ZaldeVio.Contracts.Pos.Enumerations;
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage
{
    [Serializable]
    [DataContract]
    public class EditOutageDialogResponse
    {
        [DataMember]
        public string SelectedDisplayType
        {
            get;
            set;
        }

        [DataMember]
        public string SelectedMessage
        {
            get;
            set;
        }

        [DataMember]
        public BasicDialogCommand Command
        {
            get;
            set;
        }
    }
}
