/*
 * ButtonPressed is value zero, so a response whose trigger is never set reads as a button press.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    /// <summary>
    /// Tells why a dialog ended.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum DialogResponseTrigger
    {
        [EnumMember]
        ButtonPressed,
        [EnumMember]
        Timeout,
        [EnumMember]
        Closed,
        [EnumMember]
        Idle,
        [EnumMember]
        ResolveDialog
    }
}
