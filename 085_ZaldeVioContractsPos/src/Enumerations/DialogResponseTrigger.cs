using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    /// <summary>
    /// Tells why a dialog ended; it has no EnumMember attributes, unlike the other enums.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum DialogResponseTrigger
    {
        ButtonPressed,
        Timeout,
        Closed,
        Idle,
        ResolveDialog
    }
}
