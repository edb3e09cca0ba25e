/*
 * Two panel states, Up at zero and Down, sent as data contract values.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum DynamicCrewPanelState
    {
        [EnumMember]
        Up,
        [EnumMember]
        Down
    }
}
