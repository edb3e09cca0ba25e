/*
 * A serializable reply to a dialog, giving what triggered it, the pressed button's index and the
 * positions of the selected options. The positions have the same shape as
 * OptionsDialogBase.SelectedOptionsIndexes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs
{
    [Serializable]
    [DataContract]
    public class DialogResponse
    {
        [DataMember]
        public DialogResponseTrigger Trigger { get; set; }

        [DataMember]
        public int ButtonIndex { get; set; }

        [DataMember]
        public IEnumerable<int> SelectedOptionsIndexes { get; set; }
    }
}
