/*
 * Offers only two weights, Normal at zero and Bold, as data contract values.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum FontWeight
    {
        [EnumMember]
        Normal,
        
        [EnumMember]
        Bold
    }
}
