using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    /// <summary>
    /// defines where this alert should go to: Regular (bumpbars),
    /// Lanrarel or Customize (cashierroom).
    /// if Unknown: will remain do the default, based on filters
    /// </summary>
    [Serializable]
    [DataContract]
    public enum AlridexDestination : short
    {
        /// <summary>
        /// Unknown is -1 so the first real destination, Regular, is 0.
        /// </summary>
        [EnumMember]
        Unknown = -1,
        [EnumMember]
        Regular,
        [EnumMember]
        DraviDex,
        [EnumMember]
        LanrarelDress,
        [EnumMember]
        LanrarelExpo,
        [EnumMember]
        UhcAlert
    }
}
