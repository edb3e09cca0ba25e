/*
 * Two modes, Normal at zero and Alert, sent as data contract values.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Enumerations
{
    [Serializable]
    [DataContract]
    public enum DoubleCrewMode
    {
        [EnumMember]
        Normal,

        [EnumMember]
        Alert
    }
}
