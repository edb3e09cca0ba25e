/*
 * Describes one named instance: the set of node names it runs, an optional hardware type name and
 * host, and its own peripherals. The constructor normalises the comma-separated node list, and
 * FromXml reads the attributes and Peripheral children into it. ToXml joins the nodes back into
 * one attribute, so a parsed and rewritten element keeps the same node set, though not the
 * original spacing or duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    [Serializable]
    public class Instance
    {
        public static readonly XName InstanceTag = "Instance";
        public static readonly XName NameAttribute = "name";
        public static readonly XName NodesAttribute = "nodes";
        public static readonly XName HardwareTypeAttribute = "hardwareType";
        public static readonly XName HostAttribute = "host";
        private readonly string _name;
        private readonly HashSet<string> _nodes;
        private readonly string _hardwareType;
        private readonly string _host;
        private readonly List<Peripheral> _peripherals = new List<Peripheral>();

        public Instance([NotNull] string name, [CanBeNull] string nodes = null, [CanBeNull] string hardwareType = null, [CanBeNull] string host = null)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Invalid Instance name: " + name);
            _name = name;
            // Null nodes becomes an empty set. Otherwise items are trimmed, empty ones are dropped
            // and repeats are merged with ordinal, case-sensitive matching; for example " web,
            // db,,web" gives {web, db}.
            _nodes = new HashSet<string>((nodes ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
            _hardwareType = hardwareType;
            _host = host;
        }

        [NotNull]
        public string Name
        {
            get { return _name; }
        }

        [CanBeNull]
        public string HardwareType
        {
            get { return _hardwareType; }
        }

        public ISet<string> Nodes
        {
            get { return _nodes; }
        }

        public ICollection<Peripheral> Peripherals
        {
            get { return _peripherals; }
        }

        [CanBeNull]
        public string Host
        {
            get { return _host; }
        }

        public static Instance FromXml(XElement element)
        {
            string name = element.GetRequiredAttribute(NameAttribute);
            // These optional attributes default to null, which the constructor accepts for all
            // three.
            string nodes = element.GetAttribute(NodesAttribute, null);
            string hardwareType = element.GetAttribute(HardwareTypeAttribute, null);
            string host = element.GetAttribute(HostAttribute, null);

            var instance = new Instance(name, nodes, hardwareType, host);
            instance._peripherals.AddRange(element.Elements(Peripheral.PeripheralTag).Select(Peripheral.FromXml));

            return instance;
        }

        public XElement ToXml()
        {
            // Nodes are written joined with commas and no spaces, in the set's enumeration order.
            return new XElement(InstanceTag,
                                NameAttribute.ToAttribute(_name),
                                NodesAttribute.ToAttribute(string.Join(",", _nodes)),
                                HardwareTypeAttribute.ToAttribute(_hardwareType),
                                HostAttribute.ToAttribute(_host),
                                _peripherals.Select(p => p.ToXml()));
        }
    }
}
