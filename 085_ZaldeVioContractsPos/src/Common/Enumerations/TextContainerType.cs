/*
 * Lists the kinds of input a text container can hold, as data contract values. Numbers follow
 * declaration order from Text at zero, so Datetime is 9, String 10 and MaskedDate 15. Inserting a
 * member in the middle renumbers every later one. That matters to any code that stores or compares
 * the numeric value rather than the name, so new members belong at the end.
 */
using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.Pos.Common.Enumerations
{
    [Serializable]
    [DataContract]
    public enum TextContainerType
    {
        [EnumMember]
        Text,
        [EnumMember]
        Integer,
        [EnumMember]
        Password,
        [EnumMember]
        Decimal,
        [EnumMember]
        Percent,
        [EnumMember]
        Hidden,
        [EnumMember]
        Date,
        [EnumMember]
        Time,
        [EnumMember]        
        Hour,
        [EnumMember]
        Datetime,
        // The names below are those of the screen driver (100) and the extensions.
        [EnumMember]
        String,
        [EnumMember]
        Large,
        [EnumMember]
        Display,
        [EnumMember]
        Normal,
        [EnumMember]
        Numeric,
        [EnumMember]
        MaskedDate,
        [EnumMember]
        MaskedDateTime,
        [EnumMember]
        MaskedDecimal,
        [EnumMember]
        MaskedTime,
        [EnumMember]
        MaskedTimeshort,
        [EnumMember]
        MaskedPassword,
        [EnumMember]
        MaskedPercentage
    }
}
