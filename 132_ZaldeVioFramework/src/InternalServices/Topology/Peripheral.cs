/*
 * Models a device with a required type and driver, an optional logical name, a normalised tag set
 * and case-insensitive string parameters. FromXml and ToXml convert it to and from a Peripheral
 * element with Parameter children. Merge layers one peripheral over another, and TypeTagsComparer
 * gives an identity that ignores driver and parameters. The constructor and HasTag share one tag
 * normalisation, trim plus upper-invariant, so lookups match however the tag was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class Peripheral
    {
        public static readonly XName PeripheralTag = "Peripheral";
        public static readonly XName TypeAttribute = "type";
        public static readonly XName DriverAttribute = "driver";
        public static readonly XName TagsAttribute = "tags";
        public static readonly XName ParameterTag = "Parameter";
        public static readonly XName NameAttribute = "name";
        public static readonly XName ValueAttribute = "value";
        public static readonly XName LogicalNameAttribute = "logicalName";

        /// <summary>
        /// A single stateless comparer instance, returned by TypeTagsComparer.
        /// </summary>
        private static readonly IEqualityComparer<Peripheral> TypeTagsComparerInstance = new TypeTagsEqualityComparer();
        private readonly string _type;
        private readonly string _driver;
        private readonly string _logicalName;
        private readonly HashSet<string> _tags;
        /// <summary>
        /// Parameter names compare case-insensitively, and a repeated name keeps only the last
        /// value.
        /// </summary>
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public Peripheral([NotNull] string type, [NotNull] string driver, [CanBeNull] string tags = null, [CanBeNull] string logicalName = null)
        {
            if (string.IsNullOrWhiteSpace(type))
                throw new ArgumentException("Invalid Peripheral name: " + type);
            if (string.IsNullOrWhiteSpace(driver))
                throw new ArgumentException("Invalid Peripheral driver: " + driver);
            _type = type;
            _driver = driver;
            _logicalName = logicalName;
            // Tags are trimmed, upper-cased with the invariant culture and deduplicated, so " usb,
            // Usb ,," yields {USB}.
            _tags = new HashSet<string>((tags ?? string.Empty).Split(',').Select(s => s.Trim().ToUpperInvariant()).Where(s => s.Length > 0));
        }

        [NotNull]
        public string Type
        {
            get { return _type; }
        }

        [NotNull]
        public string Driver
        {
            get { return _driver; }
        }

        [NotNull]
        public string LogicalName
        {
            get { return _logicalName; }
        }

        public ISet<string> Tags
        {
            get { return _tags; }
        }

        public IDictionary<string, string> Parameters
        {
            get { return _parameters; }
        }

        public bool HasTag([NotNull] string tag)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            // Applies the same trim and upper-casing as the constructor, so HasTag(" usb") matches
            // a stored USB.
            return _tags.Contains(tag.Trim().ToUpperInvariant());
        }

        public static IEqualityComparer<Peripheral> TypeTagsComparer
        {
            get { return TypeTagsComparerInstance; }
        }

        /// <summary>
        /// Builds a new peripheral in which b overrides a. Type and tags come from b only, the
        /// logical name comes from b unless it is null or whitespace, and parameters start as a
        /// copy of a's and then take b's. Neither input is changed. For example, if a has Port=1,
        /// Baud=9600 and b has port=2, the case-insensitive dictionary ends with Port set to 2 and
        /// Baud=9600.
        /// </summary>
        public static Peripheral Merge(Peripheral a, Peripheral b)
        {
            string type = b.Type;
            string driver = string.IsNullOrWhiteSpace(b.Driver) ? a.Driver : b.Driver;
            string logicalName = string.IsNullOrWhiteSpace(b.LogicalName) ? a.LogicalName : b.LogicalName;
            // B's tags are already normalised, so passing them joined through the constructor
            // re-applies the normalisation without changing them.
            string tags = string.Join(",", b.Tags);

            var result = new Peripheral(type, driver, tags, logicalName);

            foreach (var pair in a.Parameters)
                result.Parameters[pair.Key] = pair.Value;
            foreach (var pair in b.Parameters)
                result.Parameters[pair.Key] = pair.Value;

            return result;
        }

        public static Peripheral FromXml(XElement element)
        {
            string type = element.GetRequiredAttribute(TypeAttribute);
            string driver = element.GetRequiredAttribute(DriverAttribute);
            string logicalName = element.GetAttribute(LogicalNameAttribute, null);
            string tags = element.GetAttribute(TagsAttribute, null);

            var peripheral = new Peripheral(type, driver, tags, logicalName);

            Dictionary<string, string> pars = peripheral._parameters;
            foreach (XElement parTag in element.Elements(ParameterTag))
            {
                string name = parTag.GetRequiredAttribute(NameAttribute);
                string value = parTag.GetAttribute(ValueAttribute, string.Empty);
                pars[name] = value;
            }

            return peripheral;
        }

        public XElement ToXml()
        {
            return new XElement(PeripheralTag,
                                TypeAttribute.ToAttribute(_type),
                                DriverAttribute.ToAttribute(_driver),
                                LogicalNameAttribute.ToAttribute(_logicalName),
                                TagsAttribute.ToAttribute(string.Join(",", _tags)),
                                _parameters.Select(p => new XElement(ParameterTag, NameAttribute.ToAttribute(p.Key), ValueAttribute.ToAttribute(p.Value))));
        }

        /// <summary>
        /// Treats two peripherals as equal when type and logical name match ordinally and
        /// case-sensitively and their tag sets hold the same items. Driver and parameters play no
        /// part.
        /// </summary>
        private sealed class TypeTagsEqualityComparer : IEqualityComparer<Peripheral>
        {
            public bool Equals(Peripheral x, Peripheral y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                if (x == null)
                    return false;
                if (y == null)
                    return false;

                return string.Equals(x._type, y._type) && string.Equals(x._logicalName, y._logicalName) && x._tags.SetEquals(y._tags);
            }

            public int GetHashCode(Peripheral obj)
            {
                int hash = (obj._type != null ? obj._type.GetHashCode() : 0)*397;
                hash = (hash*397) ^ (obj._logicalName != null ? obj._logicalName.GetHashCode() : 0);
                // Tags are sorted before being folded into the hash, so two equal sets give the
                // same hash whatever their enumeration order.
                hash = obj._tags.OrderBy(s => s).Aggregate(hash, (current, s) => (current*397) ^ s.GetHashCode());

                return hash;
            }
        }
    }
}
