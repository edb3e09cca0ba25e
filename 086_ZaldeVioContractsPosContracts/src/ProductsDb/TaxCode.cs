namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The tax code.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum TaxCode
    {
        NonTaxable = Never,  // name used by callers built against another version
        /// <summary>
        /// The never.
        /// </summary>
        [EnumMember]
        Never = 0,

        /// <summary>
        /// The optional.
        /// </summary>
        [EnumMember]
        Optional = 1,
        
        /// <summary>
        /// The always.
        /// </summary>
        [EnumMember]
        Always = 2
    }
}
