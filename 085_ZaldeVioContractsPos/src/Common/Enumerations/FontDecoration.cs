/*
 * Lists the text decorations a font can carry as data contract values; None is zero, which Font's
 * constructor also sets.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum FontDecoration
    {
        [EnumMember]
        None,

        [EnumMember]
        Underline,

        [EnumMember]
        Overline,

        [EnumMember]
        LineThrough
    }
}
