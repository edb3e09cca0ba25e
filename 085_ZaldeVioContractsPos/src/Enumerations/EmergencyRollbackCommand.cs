/*
 * Lists seven emergency rollback commands as data contract values, with LocalRollBack at zero. The
 * trailing comma after Export is legal C#.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum EmergencyRollbackCommand
    {
        [EnumMember] LocalRollBack,
        [EnumMember] StoreWideRollback,
        [EnumMember] Close,
        [EnumMember] Cancel,
        [EnumMember] Recall,
        [EnumMember] Serve,
        [EnumMember] Export,
    }
}
