/*
 * Describes a service entry with a required type, an optional alias and logical name, and a set of
 * normalized tags. FromXml reads a Service element's attributes into the constructor, and ToXml
 * writes them back out. Tags arrive as one comma-separated string; the constructor splits it,
 * trims each piece, upper-cases it, drops empty pieces and removes duplicates. Equality and
 * hashing cover all four values, with tags compared as a set, so tag order and original case do
 * not matter.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

#endregion

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class Service : IEquatable<Service>
    {
        /// <summary>
        /// XML names shared by FromXml and ToXml, so that reading and writing use the same element
        /// and attribute names.
        /// </summary>
        public static readonly XName ServiceTag = "Service";
        public static readonly XName TypeAttribute = "type";
        public static readonly XName AliasAttribute = "alias";
        public static readonly XName TagsAttribute = "tags";
        public static readonly XName LogicalNameAttribute = "logicalName";
        private readonly string _alias;
        private readonly string _logicalName;
        private readonly ISet<string> _tags;
        private readonly string _type;

        public Service([NotNull] string type, [CanBeNull] string alias = null, [CanBeNull] string tags = null,
            [CanBeNull] string logicalName = null)
        {
            // Rejects a null, empty or whitespace-only type, and the exception message includes
            // the rejected value.
            if (string.IsNullOrWhiteSpace(type))
                throw new ArgumentException("Invalid Service type: " + type);

            _type = type;
            _alias = alias;
            _logicalName = logicalName;
            // For example, "web, Api ,,web" becomes {"WEB","API"}, and null tags give an empty
            // set.
            _tags =
                new HashSet<string>(
                    (tags ?? string.Empty).Split(',')
                        .Select(s => s.Trim().ToUpperInvariant())
                        .Where(s => s.Length > 0));
        }

        [NotNull]
        public string Type
        {
            get { return _type; }
        }

        [CanBeNull]
        public string Alias
        {
            get { return _alias; }
        }

        [CanBeNull]
        public string LogicalName
        {
            get { return _logicalName; }
        }

        /// <summary>
        /// Returns the instance's own set rather than a copy, so changes made through it alter
        /// equality and the hash code.
        /// </summary>
        public ISet<string> Tags
        {
            get { return _tags; }
        }

        public bool HasTag([NotNull] string tag)
        {
            if (tag == null) throw new ArgumentNullException("tag");

            // The query is normalized the same way as stored tags, so HasTag(" api ") matches
            // "API"; a null tag throws instead of returning false.
            return _tags.Contains(tag.Trim().ToUpperInvariant());
        }

        public bool Equals(Service other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Type, alias and logical name are compared ordinally and case-sensitively, unlike
            // tags; SetEquals ignores set order.
            return string.Equals(_type, other._type) && string.Equals(_alias, other._alias) &&
                   string.Equals(_logicalName, other._logicalName) &&
                   _tags.SetEquals(other._tags);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Service) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = _type != null ? _type.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ (_alias != null ? _alias.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (_logicalName != null ? _logicalName.GetHashCode() : 0);
                // Sorting first gives a fixed order regardless of how the HashSet enumerates, so
                // equal tag sets produce equal hashes.
                hashCode = _tags.OrderBy(s => s).Aggregate(hashCode, (current, s) => (current*397) ^ s.GetHashCode());
                return hashCode;
            }
        }

        public static bool operator ==(Service left, Service right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Service left, Service right)
        {
            return !Equals(left, right);
        }

        public static Service FromXml(XElement element)
        {
            // Only the type is read as required; the constructor then still rejects a blank value.
            string type = element.GetRequiredAttribute(TypeAttribute);
            string alias = element.GetAttribute(AliasAttribute);
            string logicalName = element.GetAttribute(LogicalNameAttribute);
            string tags = element.GetAttribute(TagsAttribute);
            return new Service(type, alias, tags, logicalName);
        }

        public XElement ToXml()
        {
            // Tags are written in their normalized upper-case form and in set enumeration order,
            // so their original spelling and order are not preserved.
            return new XElement(ServiceTag,
                TypeAttribute.ToAttribute(_type),
                AliasAttribute.ToAttribute(_alias),
                LogicalNameAttribute.ToAttribute(_logicalName),
                TagsAttribute.ToAttribute(string.Join(",", _tags)));
        }
    }
}
