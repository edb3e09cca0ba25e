/*
 * Data for the edit-outage dialog: a title, the selected display type and the selected message.
 * The DataContract and DataMember attributes make these three properties the members that
 * DataContractSerializer writes.
 */
using ZaldeVio.Contracts.Pos.Enumerations;
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.EditOutage
{
    [Serializable]
    [DataContract]
    public class EditOutageDialog
    {
        [DataMember]
        public string Title
        {
            get;
            set;
        }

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
    }
}
