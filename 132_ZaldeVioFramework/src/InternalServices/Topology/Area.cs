using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace ZaldeVio.Framework.InternalServices.Topology
{
    /// <summary>
    /// A named group of nodes; areas nest, and each node read from XML belongs to its area.
    /// </summary>
    [Serializable]
    public class Area : IEquatable<Area>
    {
        public static readonly XName AreaTag = "Area";
        public static readonly XName NameAttribute = "name";
        private readonly string _name;
        private readonly List<Node> _nodes = new List<Node>();
        private readonly List<Area> _children = new List<Area>();

        public Area([CanBeNull] string name = null)
        {
            _name = name;
        }

        [CanBeNull]
        public string Name
        {
            get { return _name; }
        }

        public ICollection<Node> Nodes
        {
            get { return _nodes; }
        }

        public ICollection<Area> Children
        {
            get { return _children; }
        }

        public bool Equals(Area other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return string.Equals(_name, other._name);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals((Area) obj);
        }

        public override int GetHashCode()
        {
            return _name != null ? _name.GetHashCode() : 0;
        }

        public static Area FromXml(XElement element)
        {
            var area = new Area(element.GetAttribute(NameAttribute));
            area._nodes.AddRange(element.Elements(Node.NodeTag).Select(e => Node.FromXml(e, area)));
            area._children.AddRange(element.Elements(AreaTag).Select(FromXml));
            return area;
        }

        public XElement ToXml()
        {
            return new XElement(AreaTag, NameAttribute.ToAttribute(_name), _nodes.Select(n => n.ToXml()), _children.Select(a => a.ToXml()));
        }
    }
}
