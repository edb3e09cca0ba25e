/*
 * Values are explicit and out of order: Off is zero, so an unset field means Off, not Visible.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum DoubleCrewPanelMode
    {
        [EnumMember]
        Visible = -1,

        [EnumMember]
        Hidden = 1,
        [EnumMember]
        Off = 0,
    }
}
