/*
 * Represents an XML element in the tree. ReadXml fills it from an XmlReader and builds Attribute,
 * Text, CData, ProcessingInstruction, Comment and child Element nodes beneath it. WriteXml writes
 * it back with newline-and-tab indentation, and Compare checks one element against another for the
 * tree comparison in Node. Each child attaches itself to this element through the Node
 * constructor, so creating it with `this` as parent is all that is needed. Depth is set only by
 * ReadXml, so elements built through the constructor keep a Depth of zero and get no tab
 * indentation.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TestHarness.XML {
  public sealed class Element : Node {
    public Element(Node parent, string localName = "", string namespaceURI = "", string prefix = "")
      : base(parent) {
      // A qualified name is formed only when a non-blank prefix is given, e.g. prefix "x" and
      // local name "item" give "x:item"; otherwise Name is just the local name.
      this.Name = string.IsNullOrWhiteSpace(prefix) ? localName : string.Format("{0}:{1}", prefix, localName);
      this.LocalName = localName;
      this.NamespaceURI = namespaceURI;
      this.Prefix = prefix;
    }

    public string Name { get; private set; }
    public string LocalName { get; private set; }
    public string NamespaceURI { get; private set; }
    public string Prefix { get; private set; }

    /// <summary>
    /// Requires the reader on an element start; the names given to the constructor are replaced by
    /// the reader's values.
    /// </summary>
    public override void ReadXml(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.Element)
        throw new InvalidOperationException("Can not read node of type different than 'Element'");

      this.Name = reader.Name;
      this.LocalName = reader.LocalName;
      this.NamespaceURI = reader.NamespaceURI;
      this.Prefix = reader.Prefix;
      this.Depth = reader.Depth;

      // Each attribute becomes an Attribute child in reader order. MoveToElement afterwards
      // returns the reader to the element, so IsEmptyElement below reports on the element rather
      // than on the last attribute.
      if (reader.HasAttributes) {
        reader.MoveToFirstAttribute();
        do {
          var attribute = new Attribute(this);
          attribute.ReadXml(reader);
        }
        while (reader.MoveToNextAttribute());
        reader.MoveToElement();
      }

      // A self-closing element has no content or end tag, so the reader is left on the element
      // itself.
      if (reader.IsEmptyElement) {
        return;
      }

      // Each child's ReadXml leaves the reader on that child's last node (its own end tag for a
      // nested element), so the next Read moves past it. The loop ends with the reader on this
      // element's end tag.
      while (reader.Read()) {
        if (reader.NodeType == XmlNodeType.EndElement)
          break;

        Node node = null;

        switch (reader.NodeType) {
          case XmlNodeType.Element:
            node = new Element(this);
            break;
          case XmlNodeType.Text:
            node = new Text(this);
            break;
          case XmlNodeType.CDATA:
            node = new CData(this);
            break;
          case XmlNodeType.ProcessingInstruction:
            node = new ProcessingInstruction(this);
            break;
          case XmlNodeType.Comment:
            node = new Comment(this);
            break;
          // Insignificant whitespace gets no node; any type not listed, such as
          // SignificantWhitespace, throws below.
          case XmlNodeType.Whitespace:
            break;
          default:
            throw new InvalidOperationException("Invalid node type: [" + reader.NodeType + "].");
        }

        if (node != null)
          node.ReadXml(reader);
      }
    }

    public override void WriteXml(XmlWriter writer) {
      writer.WriteStartElement(this.Prefix, this.LocalName, this.NamespaceURI);
      foreach (var node in this.Children) {
        // Attributes and text stay on the line of the start tag; every other child goes on a new
        // line indented by this element's Depth in tabs.
        if (node.NodeType != NodeType.Attribute && node.NodeType != NodeType.Text) {
          writer.WriteWhitespace("\n");
          for (int i = 0; i < this.Depth; i++)
            writer.WriteWhitespace("\t");
        }

        node.WriteXml(writer);
      }

      // The end tag goes on its own line, one tab less than the children, only when some child was
      // put on a new line; e.g. at Depth 2 children get two tabs and the end tag one.
      if (this.Children.Any(p => p.NodeType != NodeType.Text && p.NodeType != NodeType.Attribute)) {
        writer.WriteWhitespace("\n");
        for (int i = 1; i < this.Depth; i++)
          writer.WriteWhitespace("\t");
      }
      writer.WriteEndElement();
    }

    protected override string GetLocalXPath(bool includeIndex) {
      if (includeIndex) {
        var localNameXPath = this.GetLocalXPath(false);
        // The index is the 1-based position among sibling elements with the same Name, e.g. the
        // second <a> in <r><a/><b/><a/></r> gives "a[2]".
        var elementsWithOccurrence = this.Parent.Children.Where(p => p.NodeType == this.NodeType).Cast<Element>().Where(p => p.GetLocalXPath(false) == localNameXPath).ToList();
        return string.Format("{0}[{1}]", localNameXPath, elementsWithOccurrence.IndexOf(this) + 1);
      }
      return this.Name;
    }

    internal static bool Compare(Element node1, Element node2, CompareSettings settings) {

      if (node1 == null || node2 == null)
        throw new ArgumentNullException("node");

      // Local names are compared case-insensitively only when both IgnoreCase and
      // IgnoreCaseInNodeNames are set; namespace and prefix are always case-sensitive.
      var sc = settings.IgnoreCase && settings.IgnoreCaseInNodeNames ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

      if (!node1.LocalName.Equals(node2.LocalName, sc))
        return false;

      if (settings.IgnoreNamespace == false) {
        if (!node1.NamespaceURI.Equals(node2.NamespaceURI, StringComparison.InvariantCulture)) {
          return false;
        }
      }

      if (settings.IgnorePrefixes == false) {
        if (!node1.Prefix.Equals(node2.Prefix, StringComparison.InvariantCulture)) {
          return false;
        }
      }

      // Only the element's own names and text are checked here; attributes and other children are
      // paired and compared separately by Node.CompareNodes. Text is compared only when each side
      // has exactly one text child; with two or more on each side, matching counts are enough.
      if (node1.Children.Count(p => p.NodeType == NodeType.Text) != node2.Children.Count(p => p.NodeType == NodeType.Text))
        return false;

      if (node1.Children.Count(p => p.NodeType == NodeType.Text) == 1) {
        if (node2.Children.Count(p => p.NodeType == NodeType.Text) == 1) {
          return Text.Compare(
            node1.Children.Single(p => p.NodeType == NodeType.Text) as Text,
            node2.Children.Single(p => p.NodeType == NodeType.Text) as Text,
            settings);
        }
      }

      return true;
    }
  }
}
