namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Represents an abstract weight concept used as counter during the calculation of order priorities. This area can count or limit the total or partial number of orders that have been routed to it.
    /// </summary>
    [Serializable]
    [DataContract(Name = "RoutedArea")]
    public class RoutedArea
    {
        /// <summary>
        /// This value represents that the limit for an area can be infinite
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public const long Unlimited = -1;

        /// <summary>
        /// The name of the routed area
        /// </summary>
        [DataMember(Name = "name", IsRequired = true)]
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The type of the routed area
        /// </summary>
        [DataMember(Name = "type", IsRequired = true)]
        [XmlAttribute("type")]
        public int Type { get; set; }
        /// <summary>
        /// Contains the limit of this routed area. Areas with limit reached will receive orders with lower priority.
        /// </summary>
        [DataMember(Name = "limit", IsRequired = true)]
        [XmlAttribute("limit")]
        public long Limit { get; set; }

        /// <summary>
        /// Contains the current number of items in this routed area.
        /// </summary>
        [DataMember(Name = "count", IsRequired = true)]
        [XmlAttribute("count")]
        public long Count { get; set; }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="other">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public bool Equals(RoutedArea other)
        {
            if (other == null)
            {
                return false;
            }

            // Type is compared as a raw int. It holds one of the RoutedAreaType values.
            return Comparer.CompareStrings(this.Name, other.Name)
                && this.Type.Equals(other.Type)
                && this.Limit.Equals(other.Limit)
                && this.Count.Equals(other.Count);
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

            RoutedArea other = obj as RoutedArea;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Return an object hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // The hash uses the same four fields as Equals, so areas that are equal also hash
            // equally.
            return this.Name.GetHashCode()
                + (2 * this.Type.GetHashCode())
                + (3 * this.Limit.GetHashCode())
                + (4 * this.Count.GetHashCode());
        }
    }
}
