/*
 * Defines the rounding, tax calculation, tax chaining and tax basis options as enums marked for
 * both runtime and data-contract serialization. Data-contract serialization covers only members
 * marked EnumMember, and the implicit values follow declaration order from zero.
 */
using System.Runtime.Serialization;
using System;
using ZaldeVio.Framework.ServiceContracts;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.PosContracts.TaxTable
{
    [Serializable]
    [DataContract]
    public enum Rounding
    {
        [EnumMember]
        RoundUp,
        [EnumMember]
        RoundDown,
        [EnumMember]
        RoundCeiling,
        [EnumMember]
        RoundFloor,
        [EnumMember]
        RoundHalfUp,
        [EnumMember]
        RoundHalfDown,
        [EnumMember]
        RoundHalfEven,
    }

    [Serializable]
    [DataContract]
    public enum TaxCalcType
    {
        [EnumMember]
        FromHundred,
        [EnumMember]
        InHundred
    }

    [Serializable]
    [DataContract]
    public enum TaxChainRule
    {
        [EnumMember]
        Sequential,
        [EnumMember]
        Parallel,
        [EnumMember]
        Mpg5Capping,
        /// <summary>
        /// This alias shares Mpg5Capping's value and has no EnumMember, so data-contract
        /// serialization writes the value under the name Mpg5Capping.
        /// </summary>
        MPG5Capping = Mpg5Capping  // name used by callers built against another version
    }

    [Serializable]
    [DataContract]
    public enum TaxBasis
    {
        [EnumMember]
        GrossAmount,
        [EnumMember]
        NetAmount
    }
}
