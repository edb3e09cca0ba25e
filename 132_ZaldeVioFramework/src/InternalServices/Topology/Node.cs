using System;
using System.Collections.Generic;
using System.Xml.Linq;
using JetBrains.Annotations;
using ZaldeVio.Framework.Utils;

namespace ZaldeVio.Framework.InternalServices.Topology {
    /// <summary>
    /// Defines name, type and relationships of all services in the system.
    /// This class defines the XML serialization and deserialization behavior of individual Nodes.
    /// </summary>
    [Serializable]
    public class Node : IEquatable<Node> {
        public static readonly XName NodeTag = "Node";
        public static readonly XName NameAttribute = "name";
        public static readonly XName TypeAttribute = "type";
        public static readonly XName AliasAttribute = "alias";
        public static readonly XName RunWhenDemotedAttribute = "runWhenDemoted";
        public static readonly XName ReplicateWhenFailoverAttribute = "replicateWhenFailover";
        /// <summary>
        /// These defaults serve both the constructor and FromXml, and ToXml omits a flag equal to
        /// its default, so changing one changes how existing XML without the attribute is read.
        /// </summary>
        private const bool ReplicateWhenFailoverDefaultValue = true;
        private const bool RunWhenDemotedDefaultValue = false;
        [NotNull] private readonly string _name;
        [NotNull] private readonly string _type;
        private readonly Area _area;
        [CanBeNull] private string _alias;
        private readonly LateReadOnly<bool> _shouldRunWhenDemoted;
        private readonly LateReadOnly<bool> _shouldReplicateWhenFailover;

        /// <summary>
        /// Construct a new Node with specified name and type.
        /// The Name/Type combination should be unique on a given system.
        /// Multiple Nodes on the same system can share the same Type. 
        /// For example a network host could be named "Host1" and it refers to a NodeType type "Host".
        /// </summary>
        /// <param name="name">Unique Node name above all in the same system</param>
        /// <param name="type">The NodeType/Type of the Node, refers to a NodeType defined in the NodeTypes list</param>
        /// <param name="area">The Area the Node belongs to</param>
        /// <param name="alias">Alias for the Node.</param>
        /// <param name="shouldRunWhenDemoted">Indicate whether or not the Node should run/keep running after it is demoted/moved to passive mode</param>
        /// <param name="shouldReplicateWhenFailover">Indicate whether or not the Node should be replicated on failover</param>
        public Node([NotNull] String name, [NotNull] string type, [CanBeNull]Area area = null, [CanBeNull]string alias = null, bool shouldRunWhenDemoted = RunWhenDemotedDefaultValue, bool shouldReplicateWhenFailover = ReplicateWhenFailoverDefaultValue) {
            // Null, empty and whitespace-only names are rejected, and the message includes the
            // rejected value.
            if (String.IsNullOrWhiteSpace(name)) {
                throw new ArgumentException("Invalid Node name: " + name);
            }
            if (String.IsNullOrWhiteSpace(type)) {
                throw new ArgumentException("Invalid Node type: " + type);
            }
            // Attributes that we will always need
            _name = name;
            _type = type;

            // Some optional attributes
            _area = area;
            _alias = alias;
            _shouldRunWhenDemoted = shouldRunWhenDemoted;
            _shouldReplicateWhenFailover = shouldReplicateWhenFailover;
        }

        [NotNull]
        public string Name {
            get { return _name; }
        }

        [NotNull]
        public string Type {
            get { return _type; }
        }

        [NotNull]
        public Area Area {
            get { return _area; }
        }

        [CanBeNull]
        public string Alias {
            get { return _alias; }
            set { _alias = value; }
        }

        public bool ShouldRunWhenDemoted {
            get { return _shouldRunWhenDemoted; }
            // The field is readonly, so the setter can only pass the value to the existing
            // LateReadOnly through TrySet and never replaces the holder.
            set { _shouldRunWhenDemoted.TrySet(value); }
        }

        public bool ShouldReplicateWhenFailover {
            get { return _shouldReplicateWhenFailover; }
            set { _shouldReplicateWhenFailover.TrySet(value); }
        }

        public bool Equals(Node other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // The two failover flags are not compared, so nodes that differ only in them are
            // equal. Area goes through static Equals, which accepts a null area.
            return string.Equals(_name, other._name) && string.Equals(_type, other._type) && string.Equals(_alias, other._alias) && Equals(_area, other._area);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // An exact type match is required, so a subclass instance never equals a plain Node
            // even when every field matches.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((Node) obj); // <-- because of obj.GetType() test above this must be the same as typeof(Node)
        }

        /// <summary>
        /// This hashes exactly the fields Equals compares, so equal nodes hash alike. A null alias
        /// or area contributes 0.
        /// </summary>
        public override int GetHashCode() {
            // Multiplying by 397 can overflow, and unchecked makes it wrap instead of throwing.
            unchecked {
                var hashCode = _name.GetHashCode();
                hashCode = (hashCode * 397) ^ _type.GetHashCode();
                hashCode = (hashCode * 397) ^ (_alias != null ? _alias.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (_area != null ? _area.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(Node left, Node right) {
            return Equals(left, right);
        }

        public static bool operator !=(Node left, Node right) {
            return !Equals(left, right);
        }

        /// <summary>
        /// Area is not read from the element, so every node parsed with the same area argument
        /// shares that instance.
        /// </summary>
        public static Node FromXml([NotNull] XElement element, [NotNull] Area area) {
            var name = element.GetRequiredAttribute(NameAttribute);
            var type = element.GetRequiredAttribute(TypeAttribute);
            var alias = element.GetAttribute(AliasAttribute);
            var shouldRunWhenDemoted = element.GetAttribute(RunWhenDemotedAttribute, RunWhenDemotedDefaultValue);
            var shouldReplicateWhenFailover = element.GetAttribute(ReplicateWhenFailoverAttribute, ReplicateWhenFailoverDefaultValue);

            return new Node(name, type, area, alias, shouldRunWhenDemoted, shouldReplicateWhenFailover);
        }

        public XElement ToXml() {
            var attributes = new List<object>()
                             {
                                 NameAttribute.ToAttribute(_name), 
                                 TypeAttribute.ToAttribute(_type), 
                                 AliasAttribute.ToAttribute(_alias)
                             };
            // Flags are written only when they differ from their defaults, e.g. runWhenDemoted
            // appears only when true. FromXml falls back to the same defaults, so the values
            // round-trip.
            if (ShouldRunWhenDemoted) {
                attributes.Add(RunWhenDemotedAttribute.ToAttribute(ShouldRunWhenDemoted));
            }
            if (!ShouldReplicateWhenFailover) {
                attributes.Add(ReplicateWhenFailoverAttribute.ToAttribute(ShouldReplicateWhenFailover));
            }
            return new XElement(NodeTag, attributes);
        }

        /// <summary>
        /// Both flags are set to the opposite of their defaults: keep running when demoted, and do
        /// not replicate on failover. TryCloseWith is used here, not the setters.
        /// </summary>
        public void DisableFailover() {
            _shouldRunWhenDemoted.TryCloseWith(true);
            _shouldReplicateWhenFailover.TryCloseWith(false);
        }
    }
}
