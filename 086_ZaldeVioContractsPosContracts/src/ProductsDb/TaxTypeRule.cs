namespace ZaldeVio.Contracts.PosContracts.ProductsDb
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Tax Calculation Rule.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum TaxTypeRule
    {
        /// <summary>
        /// Standard calculation: Flat rate. 
        /// This rule is also applicable to the first level (or tier) on 3 level chained calculations (flat consumption + revenue tax).
        /// </summary>
        [EnumMember]
        Flat = 0,
        
        /// <summary>
        /// Excise Tax, calculation is rate from this tax + item price included into the item inner value.
        /// </summary>
        [EnumMember]
        Excide = 1,
        Excise = Excide,  // name used by callers built against another version
        
        /// <summary>
        /// Consumption goods and services tax.
        /// Universal standard calculation: Flat rate on inner item consumption value.
        /// This rule is also applicable to the second level (or tier) on 3 level chained calculations (flat consumption + revenue tax).
        /// </summary>
        [EnumMember]
        Gst = 2,
        
        /// <summary>
        /// The pst.
        /// </summary>
        [EnumMember]
        Pst = 3,
        
        /// <summary>
        /// The vat.
        /// </summary>
        [EnumMember]
        Vat = 4,

        /// <summary>
        /// Universal broken rate calculation: interpolation of revenue results una non linear weighted rate table.
        /// </summary>
        [EnumMember]
        BreakTable = 5,

        /// <summary>
        /// The program calculates taxes using a taxing module loaded from a separately supplied package.
        /// </summary>
        [EnumMember]
        FiscalPrinter = 6,

        /// <summary>
        /// Universal standard calculation: Flat rate on accumulated item consumption value and all cumulative registered taxes calculated on all chained tiers before.
        /// This rule applies to chained calculations (flat consumption + revenue tax).
        /// Tier 1 and Tier 2 must be defined as a TaxChain calculation rule to group concatenated taxes based in the same consumption tax.
        /// </summary>
        [EnumMember]
        TaxChain = 7
    }
}
