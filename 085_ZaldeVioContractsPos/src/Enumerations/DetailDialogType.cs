/*
 * Names the seven kinds of detail dialog as data contract values; ReprintReceipt is zero, the
 * value an unset field takes.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum DetailDialogType
    {
        [EnumMember]
        ReprintReceipt,
        [EnumMember]
        RecallByList,
        [EnumMember]
        RefundByOrder,
        [EnumMember]
        RecallFromMemory,
        [EnumMember]
        SelectOrder,
        [EnumMember]
        ReprintPreview,
        [EnumMember]
        Refund
    }
}
