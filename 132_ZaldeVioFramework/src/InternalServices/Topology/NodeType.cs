using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.InternalServices.Topology {
    /// <summary>
    /// Defines name, type and relationships of all services in the system.
    /// This class defines the XML serialization and deserialization behavior of individual NodeTypes.
    /// </summary>
    [Serializable]
    public class NodeType : IEquatable<NodeType> {
        public static readonly XName NodeTypeTag = "NodeType";
        public static readonly XName TypeAttribute = "type";
        private readonly string _type;
        /// <summary>
        /// Services returns this list itself, so callers that add or remove entries change this
        /// instance.
        /// </summary>
        private readonly List<Service> _services = new List<Service>();

        /// <summary>
        /// Construct a new NodeType with specified type.
        /// Multiple Nodes on the same system can share the same Type. 
        /// For example a network host could be named "Host1" and it refers to a NodeType type "Host".
        /// </summary>
        /// <param name="type">Unique NodeType type above all in the same system</param>
        public NodeType([NotNull] string type) {
            if (String.IsNullOrWhiteSpace(type)) {
                throw new ArgumentException("Invalid NodeType type: " + type);
            }
            _type = type;
        }

        [NotNull]
        public string Type {
            get { return _type; }
        }

        public ICollection<Service> Services {
            get { return _services; }
        }

        public bool Equals(NodeType other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Only the type is compared, so NodeTypes with the same type but different services
            // are equal.
            return string.Equals(_type, other._type);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((NodeType)obj);
        }

        /// <summary>
        /// Only _type is hashed, which keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
            if (_type == null) {
                return 0;
            }
            unchecked {
                return _type.GetHashCode();
            }
        }
        public static bool operator ==(NodeType left, NodeType right) {
            return Equals(left, right);
        }

        public static bool operator !=(NodeType left, NodeType right) {
            return !Equals(left, right);
        }
        public static NodeType FromXml(XElement element) {
            var e = new NodeType(element.GetRequiredAttribute(TypeAttribute));
            // Only direct child Service elements are read, in document order, and any other
            // children are ignored.
            e._services.AddRange(element.Elements(Service.ServiceTag).Select(Service.FromXml));
            return e;
        }

        public XElement ToXml() {
            // Services are written in list order, so parsing and writing keeps their order.
            return new XElement(NodeTypeTag, TypeAttribute.ToAttribute(_type), _services.Select(o => o.ToXml()));
        }
    }
}
