/*
 * Lists three generic dialog commands, Ok, Cancel and Execute, as data contract values.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum BasicDialogCommand
    {
        [EnumMember]
        Ok,
        [EnumMember]
        Cancel,
        [EnumMember]
        Execute
    }
}
