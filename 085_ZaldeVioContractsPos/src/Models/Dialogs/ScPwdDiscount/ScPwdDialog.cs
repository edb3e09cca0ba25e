/*
 * A serializable request carrying only a mode, and its reply carrying a quantity and a command.
 * Neither type checks the quantity's range.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.ScPwdDiscount
{
    [Serializable]
    [DataContract]
    public class ScPwdDialog
    {
        [DataMember]
        public ScPwdDialogMode Mode { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ScPwdDialogResponse
    {
        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public BasicDialogCommand Command { get; set; }
    }
}
