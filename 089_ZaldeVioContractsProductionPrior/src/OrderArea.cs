namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Represents an abstract weight concept used as counter during the calculation of order priorities. This area can count or limit the total or partial number of orders that have been routed to it.
    /// </summary>
    [Serializable]
    [DataContract(Name = "OrderArea")]
    public class OrderArea
    {
        /// <summary>
        /// The weight of an OrderArea when its limit has been reached
        /// </summary>
        public const int LimitReachedWeight = 1;

        /// <summary>
        /// The default weight for an OrderArea
        /// </summary>
        public const int DefaultWeight = 1;

        /// <summary>
        /// This value represents that the limit of an Order Area can be infinite
        /// </summary>
        public const long Unlimited = -1;

        /// <summary>
        /// The name of the counter. The names must be unique.
        /// </summary>
        [DataMember(Name = "name", IsRequired = true)]
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The weight of the counter
        /// </summary>
        [DataMember(Name = "weight", IsRequired = true)]
        [XmlAttribute("weight")]
        public int Weight { get; set; }

        /// <summary>
        /// Contains the limit of this OrderArea. Orders in areas with limit reached won't be prioritized.
        /// </summary>
        [DataMember(Name = "limit", IsRequired = true)]
        [XmlAttribute("limit")]
        public long Limit { get; set; }

        /// <summary>
        /// Contains the current number of items in this OrderArea.
        /// </summary>
        [DataMember(Name = "count", IsRequired = true)]
        [XmlAttribute("count")]
        public long Count { get; set; }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="other">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public bool Equals(OrderArea other)
        {
            if (other == null)
            {
                return false;
            }

            // Names are compared with ordinal, case-sensitive equality. A null Name equals only
            // another null Name.
            return Comparer.CompareStrings(this.Name, other.Name)
                && this.Weight.Equals(other.Weight)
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

            OrderArea other = obj as OrderArea;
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
                + (2 * this.Weight.GetHashCode())
                + (3 * this.Limit.GetHashCode())
                + (4 * this.Count.GetHashCode());
        }
    }
}
