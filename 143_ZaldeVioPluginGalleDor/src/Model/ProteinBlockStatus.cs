using System.Runtime.Serialization;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    /// <summary>
    /// The status of a protein when check for the 1window block rule.
    /// </summary>
    [DataContract]
    public enum ProteinBlockStatus
    {
        /// <summary>
        /// If the protein is not created by a condiment.
        /// </summary>
        [EnumMember]
        NotBlocked,

        /// <summary>
        /// If it is created by a condiment but its start or cook times:  
        /// - if it is the max cook time is not met yet. In this case the 1Window block is not activated for the protein, but it will be reevaluated
        /// in the DraviDexPlugin so when the behavior is triggered, the 2Way closest proteins will see the protein as Blocked.
        /// - if it is unknown, there is no way to continue the processing of the 1Window rule, so it stops and assume that there is no 1Window block happening.
        /// </summary>
        [EnumMember]
        BlockedByCookTime,

        /// <summary>
        /// If the 1window block should be active for this protein.
        /// </summary>
        [EnumMember]
        UnblockedByCookTime,

        /// <summary>
        /// If the protein is beyond the max release time.
        /// </summary>
        [EnumMember]
        Unblockable
    }
}
