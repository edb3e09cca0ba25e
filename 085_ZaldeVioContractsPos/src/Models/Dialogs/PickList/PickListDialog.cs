/*
 * A serializable options dialog with a message, whose options each carry a string value. It passes
 * no button cap, so AddButton never throws for count.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.PickList
{
    [Serializable]
    [DataContract]
    public class PickListDialog : OptionsDialogBase<PickListDialogOption>
    {
        [DataMember]
        public TextContainer Message { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PickListDialogOption : DialogOptionBase
    {
        [DataMember]
        public string Value { get; set; }
    }
}
