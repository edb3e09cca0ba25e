namespace ZaldeVio.Contracts.ProductionPrioritization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using ZaldeVio.Contracts.ProductionPrioritization.Helpers;

    /// <summary>
    /// Contains all information needed to prioritize
    /// </summary>
    [Serializable]
    [DataContract(Name = "PrioritizeOrdersRequest")]
    public class PrioritizeOrdersRequest
    {
        /// <summary>
        /// Contains information about the whole production queue (previous and current products information)
        /// </summary>
        [DataMember(Name = "Orders", IsRequired = true)]
        [XmlElement("Orders", typeof(List<Order>))]
        public List<Order> Orders { get; set; }

        /// <summary>
        /// Contains the most up to date order areas information
        /// </summary>
        [DataMember(Name = "OrderAreas", IsRequired = true)]
        [XmlElement("OrderAreas", typeof(List<OrderArea>))]
        public List<OrderArea> OrderAreas { get; set; }

        /// <summary>
        /// Contains the most up to date line areas information
        /// </summary>
        [DataMember(Name = "RoutedAreas", IsRequired = true)]
        [XmlElement("RoutedAreas", typeof(List<RoutedArea>))]
        public List<RoutedArea> RoutedAreas { get; set; }

        /// <summary>
        /// Parses a request from XML whose root element is PrioritizeOrdersRequest. Malformed XML
        /// or a wrong root element throws InvalidOperationException from XmlSerializer.
        /// </summary>
        public static PrioritizeOrdersRequest Deserialize(string xml)
        {
            var serializer = new XmlSerializer(typeof(PrioritizeOrdersRequest));

            // DTD processing is prohibited and there is no resolver. Any input with a DOCTYPE
            // throws instead of expanding or fetching entities.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };

            using (TextReader reader = new StringReader(xml))
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                return (PrioritizeOrdersRequest)serializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Compare against another of its instances
        /// </summary>
        /// <param name="other">Instance to be compared against</param>
        /// <returns>True, if both instances are Equals</returns>
        public bool Equals(PrioritizeOrdersRequest other)
        {
            if (other == null)
            {
                return false;
            }

            // Lists are compared element by element in order, so the same orders in a different
            // order are not equal.
            return Comparer.CompareLists(this.Orders, other.Orders)
                && Comparer.CompareLists(this.OrderAreas, other.OrderAreas)
                && Comparer.CompareLists(this.RoutedAreas, other.RoutedAreas);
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

            PrioritizeOrdersRequest other = obj as PrioritizeOrdersRequest;
            return other != null && this.Equals(other);
        }

        /// <summary>
        /// Return an object hashcode
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // Summing element hashes ignores order, which stays consistent with the
            // order-sensitive Equals: equal requests still hash equally.
            return unchecked((this.Orders == null ? 0 : this.Orders.Aggregate(0, (h, o) => h + o.GetHashCode()))
                + (2 * (this.OrderAreas == null ? 0 : this.OrderAreas.Aggregate(0, (h, o) => h + o.GetHashCode())))
                + (3 * (this.RoutedAreas == null ? 0 : this.RoutedAreas.Aggregate(0, (h, r) => h + r.GetHashCode()))));
        }
    }
}
