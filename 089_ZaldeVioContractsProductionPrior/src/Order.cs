namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Represents a production order in the production queue
    /// </summary>
    [Serializable]
    [DataContract(Name = "Order")]
    public class Order
    {
        /// <summary>
        /// Contains the input routes xml string
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        private string _routes;

        /// <summary>
        /// Contains full information about the order routes
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        private List<RouteInfo> _routedAreas;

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
        /// Contains the total time in milliseconds that the order should be possible to be sent to production
        /// </summary>
        [DataMember(Name = "totalTime", IsRequired = true)]
        [XmlAttribute("totalTime")]
        public long TotalTime { get; set; }

        /// <summary>
        /// Contains the full order routes information. Format:
        /// [RemainingArea],[Routing Areas];[RemainingArea],[Routing Areas];...
        /// where RemainingArea is the area that can receive the rest of an order and Routing Areas are the areas of each option in the route that can receive its part of the order
        /// </summary>
        [DataMember(Name = "routes", IsRequired = true)]
        [XmlAttribute("routes")]
        public string Routes
        {
            get
            {
                return this._routes;
            }
            set
            {
                // Parsing runs on every assignment, so the parsed route list always matches the
                // current Routes string. Both XML and data contract deserialization set Routes
                // through this setter, so it is filled on the way in.
                this._routes = value;
                this.SetRoutedAreas();
            }
        }

        /// <summary>
        /// Contains the computed priority of the order
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public double Priority { get; set; }

        /// <summary>
        /// Contains the weight of the order area
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public double OrderAreaWeight { get; set; }

        /// <summary>
        /// Contains informations whether the order matches any of the non production order types
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public bool IsNonProduction { get; set; }

        /// <summary>
        /// Load all route information into easy accessors
        /// </summary>
        private void SetRoutedAreas()
        {
            // Example: "A,B:C;D,E|F" gives two RouteInfo entries: RoutedTo "A" with areas B and C,
            // and RoutedTo "D" with areas E and F.
            string[] separator1 = new[] { ";" };
            string[] separator2 = new[] { "," };

            // RemoveEmptyEntries drops empty segments, such as the one after a trailing ";". A
            // segment that does not split into exactly two parts, like "A" or "A,B,C", is skipped
            // with no error.
            string[] routedAreas = this.Routes.Split(separator1, StringSplitOptions.RemoveEmptyEntries);
            this._routedAreas = routedAreas
                .Select(p => p.Split(separator2, StringSplitOptions.RemoveEmptyEntries))
                .Where(pair => pair.Length == 2)
                .Select(pair => new RouteInfo(pair[0], pair[1]))
                .ToList();
        }

        /// <summary>
        /// Returns a list with route information
        /// </summary>
        /// <returns>List with route information</returns>
        public List<RouteInfo> GetRoutedAreas()
        {
            // This returns the internal list itself, so changes made by a caller show up in this
            // order. It is null until Routes has been set.
            return this._routedAreas;
        }

        /// <summary>
        /// Returns the distinct areas this order can be routed to
        /// </summary>
        /// <returns>List with the distinct possible areas</returns>
        public List<string> GetPossibleAreas()
        {
            // This returns an empty list when no routes were parsed. The result never contains
            // null.
            List<string> areas = new List<string>();
            if (this._routedAreas != null && this._routedAreas.Count > 0)
            {
                foreach (RouteInfo routedArea in this._routedAreas)
                {
                    areas.AddRange(routedArea.Areas);
                }
            }

            // Distinct keeps the first occurrence of each area and compares names
            // case-sensitively. For example, "X,A:B;Y,B:C" gives A, B, C.
            return areas.Distinct().ToList();
        }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="other">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public bool Equals(Order other)
        {
            if (other == null)
            {
                return false;
            }

            // Priority, OrderAreaWeight and IsNonProduction are not serialized but are still
            // compared. A deserialized copy is equal only once those fields hold the same computed
            // values.
            return this.SeqNo == other.SeqNo
                && this.Major == other.Major
                && this.RemPod == other.RemPod
                && Comparer.CompareStrings(this.OrderArea, other.OrderArea)
                && this.TotalTime == other.TotalTime
                && Comparer.CompareStrings(this.Routes, other.Routes)
                && this.Priority == other.Priority
                && this.OrderAreaWeight == other.OrderAreaWeight
                && this.IsNonProduction == other.IsNonProduction;
        }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="obj">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Order other = obj as Order;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Return an object hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // This combines the same fields as Equals with distinct multipliers, so equal orders
            // give equal hashes. The weighted sum may wrap around in an unchecked context.
            return this.SeqNo.GetHashCode()
                + (2 * this.Major.GetHashCode())
                + (3 * this.RemPod.GetHashCode())
                + (4 * this.OrderArea.GetHashCode())
                + (5 * this.TotalTime.GetHashCode())
                + (6 * this.Routes.GetHashCode())
                + (7 * this.Priority.GetHashCode())
                + (8 * this.OrderAreaWeight.GetHashCode())
                + (9 * this.IsNonProduction.GetHashCode());
        }
    }
}
