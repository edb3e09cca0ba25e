namespace ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// LANRAREL product alridex destination.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum AlridexDestination : short
    {
        /// <summary>
        /// Alridex destination is undefined or unknown.
        /// </summary>
        [EnumMember]
        Unknown = -1, 

        /// <summary>
        /// Regular item.
        /// </summary>
        [EnumMember]
        Regular = 0, 

        /// <summary>
        /// Product is desitned to be display in grill screen.
        /// </summary>
        [EnumMember]
        DraviDex = 1, 
        Grill = DraviDex,  // name used by callers built against another version

        Preparation = LanrarelDress,  // name used by callers built against another version
        /// <summary>
        /// Product is desitned to be display in drsss screen.
        /// </summary>
        [EnumMember]
        LanrarelDress = 2, 
        DressMonitor = LanrarelDress,  // name used by callers built against another version

        /// <summary>
        /// Product is desitned to be display in expo screen.
        /// </summary>
        [EnumMember]
        LanrarelExpo = 3,

        /// <summary>
        /// The has to be display in UHC alert system.
        /// </summary>
        [EnumMember]
        UhcAlert = 4,

        // Further values named by callers built against another version of this enum.
        [EnumMember]
        Right_Lanrarel = 5
    }
}
