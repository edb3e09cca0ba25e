/*
 * Lists font slant styles as data contract values; Normal is zero and is what Font's constructor
 * sets.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum FontStyle
    {
        [EnumMember]
        Normal,

        [EnumMember]
        Italic,

        [EnumMember]
        Oblique
    }
}
