namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Represents a production order in the production queue
    /// </summary>
    [Serializable]
    [DataContract(Name = "PrioritizedOrder")]
    public class PrioritizedOrder
    {
        /// <summary>
        /// Contain the sequence number of the order in the queue (queue top n subset)
        /// </summary>
        [DataMember(Name = "seqNo", IsRequired = true)]
        [XmlAttribute("seqNo")]
        public int SeqNo { get; set; }

        /// <summary>
        /// Contain the priority value of the production order
        /// </summary>
        [DataMember(Name = "major", IsRequired = true)]
        [XmlAttribute("major")]
        public int Major { get; set; }

        /// <summary>
        /// Contain the rem pod value of the order
        /// </summary>
        [DataMember(Name = "remPod", IsRequired = true)]
        [XmlAttribute("remPod")]
        public int RemPod { get; set; }

        /// <summary>
        /// Contains the initial order area which is used to compute its priority
        /// </summary>
        [DataMember(Name = "orderArea", IsRequired = true)]
        [XmlAttribute("orderArea")]
        public string OrderArea { get; set; }

        /// <summary>
        /// Contains the full order routes information. Format:
        /// [RemainingArea],[Routing Areas];[RemainingArea],[Routing Areas];...
        /// where RemainingArea is the area that can receive the rest of an order and Routing Areas are the areas of each option in the route that can receive its part of the order
        /// </summary>
        [DataMember(Name = "routes", IsRequired = true)]
        [XmlAttribute("routes")]
        public string Routes { get; set; }

        /// <summary>
        /// Contains full information about rerouting
        /// </summary>
        [DataMember(Name = "reroutingInfo", IsRequired = false)]
        [XmlAttribute("reroutingInfo")]
        public string ReroutingInfo { get; set; }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="other">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public bool Equals(PrioritizedOrder other)
        {
            if (other == null)
            {
                return false;
            }

            // ReroutingInfo is optional in the contract. Two orders where it is null on both sides
            // still compare equal.
            return this.SeqNo == other.SeqNo
                && this.Major == other.Major
                && this.RemPod == other.RemPod
                && Comparer.CompareStrings(this.OrderArea, other.OrderArea)
                && Comparer.CompareStrings(this.Routes, other.Routes)
                && Comparer.CompareStrings(this.ReroutingInfo, other.ReroutingInfo);
        }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="obj">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public override bool Equals(object obj)
        {
            // This delegates to the typed overload so both Equals paths give the same answer.
            if (obj == null)
            {
                return false;
            }

            PrioritizedOrder other = obj as PrioritizedOrder;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Return an object hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // ReroutingInfo is the only field guarded for null here, because it is the only member
            // that is not required. A missing value contributes 0 to the hash.
            return this.SeqNo.GetHashCode()
                + (2 * this.Major.GetHashCode())
                + (3 * this.RemPod.GetHashCode())
                + (4 * this.OrderArea.GetHashCode())
                + (5 * this.Routes.GetHashCode())
                + (6 * (this.ReroutingInfo == null ? 0 : this.ReroutingInfo.GetHashCode()));
        }
    }
}
