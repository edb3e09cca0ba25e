/*
 * Lists vertical alignments as data contract values; Center is assigned Middle's value 1, so the
 * two compare equal and cannot be told apart at run time.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum VerticalAlign
    {
        [EnumMember]
        Top,

        [EnumMember]
        Middle,

        [EnumMember]
        Bottom,
        // The screen driver (100) names Middle so.
        Center = Middle
    }
}
