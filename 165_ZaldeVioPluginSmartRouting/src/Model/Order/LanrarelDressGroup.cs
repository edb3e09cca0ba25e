namespace ZaldeVio.Plugin.SmartRouting.Model.Order
{
    /// <summary>
    /// Groups items that share a product code and timing for dressing.
    /// </summary>
    public class LanrarelDressGroup
    {
        /// <summary>
        /// The Product Code of the Lanrarel Dress Group
        /// </summary>
        public int LanrarelProductCode { get; set; }

        /// <summary>
        /// The Cook Time the Lanrarel Dress Group
        /// </summary>
        public int LanrarelCookTime { get; set; }

        /// <summary>
        /// The Release Time of the Lanrarel Dress Group
        /// </summary>
        public int LanrarelDressReleaseTime { get; set; }

        /// <summary>
        /// Indicate if the relevant LANRAREL dress group can be routed before production start
        /// </summary>
        public bool RouteBeforeProductionStart { get; set; }

        /// <summary>
        /// RouteBeforeProductionStart is not compared, so groups differing only in it are equal;
        /// GetHashCode and the object overload are not overridden.
        /// </summary>
        public bool Equals(LanrarelDressGroup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return LanrarelProductCode == other.LanrarelProductCode && LanrarelCookTime == other.LanrarelCookTime && LanrarelDressReleaseTime == other.LanrarelDressReleaseTime;
        }
    }
}
