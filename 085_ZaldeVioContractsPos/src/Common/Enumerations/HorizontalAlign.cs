/*
 * Lists horizontal text alignments as data contract values; Left is zero, so an unset alignment
 * field reads as Left.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum HorizontalAlign
    {
        [EnumMember]
        Left,
        [EnumMember]
        Center,
        [EnumMember]
        Right
    }
}
