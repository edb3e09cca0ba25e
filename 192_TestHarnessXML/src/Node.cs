/*
 * Base of the XML tree and of its comparison engine. Every node registers with its parent at
 * construction and derives its NodeType from its class name; paths built from each subclass's
 * GetLocalXPath locate nodes and serve as pairing keys. Compare pairs the two documents' top-level
 * children with BuildNodePairsList and classifies each pair with GetComparationResults.
 * CompareNodes then repeats this down through every pair that came out equal, building a
 * NodeCompareResult tree. Pairing consumes copies of the children lists, so the trees' own
 * children are left as they were.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TestHarness.XML {
  public abstract class Node : IXmlSerializable {
    /// <summary>
    /// One pairing outcome. Either node may be null when no partner was found; NodeType comes from
    /// the head node that started the search, and OrderMismatch marks a partner taken from out of
    /// position.
    /// </summary>
    private class NodePair {
      public NodePair(Node node1, Node node2, NodeType nodeType, bool orderMismatch) {
        this.Node1 = node1;
        this.Node2 = node2;
        this.NodeType = nodeType;
        this.OrderMismatch = orderMismatch;
      }

      public Node Node1 { get; private set; }
      public Node Node2 { get; private set; }
      public NodeType NodeType { get; private set; }
      public bool OrderMismatch { get; private set; }
    }

    /// <summary>
    /// Backing list for Children; only the Node constructor adds to it, when a new node names this
    /// one as parent.
    /// </summary>
    private ObservableCollection<Node> children;

    protected Node(Node parent) {
      this.children = new ObservableCollection<Node>();
      this.Children = new ReadOnlyObservableCollection<Node>(this.children);

      // Only a Document may be a root; it is its own Document and is not added to any children
      // list. A node under a Document or Element shares that parent's Document, and any other
      // parent type throws, so only documents and elements hold children.
      if (parent == null) {
        if (this.NodeType != NodeType.Document)
          throw new ArgumentNullException("parent");
        this.Document = this;
        return;
      } else if (parent.NodeType == NodeType.Document) {
        this.Document = parent;
        this.Parent = parent;
      } else if (parent.NodeType == NodeType.Element) {
        this.Document = parent.Document;
        this.Parent = parent;
      } else
        throw new ArgumentException("Invalid parent node type", "parent");

      this.Parent.children.Add(this);
    }

    /// <summary>
    /// Parsed from the runtime class name, so an Element instance yields NodeType.Element, and a
    /// class whose name is not an enum member yields Unknown. Because it uses GetType, it already
    /// works inside the base constructor.
    /// </summary>
    public NodeType NodeType {
      get {
        NodeType nodeType;
        if (Enum.TryParse<NodeType>(this.GetType().Name, out nodeType))
          return nodeType;
        return NodeType.Unknown;
      }
    }

    public Node Parent { get; private set; }
    public Node Document { get; private set; }

    public ReadOnlyObservableCollection<Node> Children { get; private set; }

    public int Depth { get; protected set; }

    protected abstract string GetLocalXPath(bool includeIndex);

    public string GetXPath(bool includeIndex) {
      var xPathList = new List<string>();

      // Walks from this node up to the root collecting each local step, skips steps that come back
      // null, then reverses them. E.g. element b inside element a contributes "a/b", or
      // "a[1]/b[2]" with indexes, after whatever step the root gives.
      for (Node node = this; node != null; node = node.Parent) {
        var xPath = node.GetLocalXPath(includeIndex);
        if (xPath != null)
          xPathList.Add(xPath);
      }

      return string.Join("/", xPathList.Reverse<string>());
    }

    /// <summary>
    /// The leading step must equal this node's unindexed local step; the remaining steps are then
    /// searched depth-first through the children, and the first hit is returned. E.g. "a/b/c" from
    /// element a looks for b among its children and for c under that b. Indexed steps such as
    /// "a[2]" never match.
    /// </summary>
    public Node GetNode(string xPath) {
      var xPathList = xPath.Split(new char[] { '/' });


      if (xPathList.Length == 0)
        return null;
      else {
        if (this.GetLocalXPath(false) == xPathList[0]) {
          if (xPathList.Length == 1) {
            return this;
          } else {
            foreach (var node in this.children) {
              var foundNode = node.GetNode(string.Join("/", xPathList.Skip(1)));
              if (foundNode != null)
                return foundNode;
            }
          }
        }
      }

      return null;
    }

    public abstract void ReadXml(XmlReader reader);

    public abstract void WriteXml(XmlWriter writer);

    public XmlSchema GetSchema() {
      return null;
    }

    /// <summary>
    /// Finds target's partner among nodes. A key path is built from target's own step plus what
    /// settings.GetKey returns for target's full path. If that path resolves under target, the
    /// result is the first same-type candidate whose node at that path compares equal, and no
    /// fallback is tried. Otherwise candidates are matched by type and name for attributes,
    /// elements and processing instructions, and by type alone for comments, CDATA and text.
    /// </summary>
    private static Node FindNodePair(Node target, IEnumerable<Node> nodes, CompareSettings settings) {
      if (nodes.Count() == 0)
        return null;

      var xPathKey = string.Format("{0}/{1}", target.GetLocalXPath(false), settings.GetKey(target.GetXPath(false)));

      if (xPathKey != null) {

        var targetNodeKey = target.GetNode(xPathKey);
        if (targetNodeKey != null) {
          return nodes.FirstOrDefault(p =>
            p.NodeType == target.NodeType &&
            Node.Equals(targetNodeKey, p.GetNode(xPathKey), settings)
            );
        }
      }


      switch (target.NodeType) {
        case NodeType.Attribute:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType && ((Attribute)p).Name == ((Attribute)target).Name);
        case NodeType.Element:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType && ((Element)p).Name == ((Element)target).Name);
        case NodeType.Comment:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType);
        case NodeType.CData:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType);
        case NodeType.Text:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType);
        case NodeType.ProcessingInstruction:
          return nodes.FirstOrDefault(p => p.NodeType == target.NodeType && ((ProcessingInstruction)p).Name == ((ProcessingInstruction)target).Name);
        default:
          throw new InvalidOperationException("Node.FindNodePair: Unsuported node type");

      }
    }

    /// <summary>
    /// Consumes both lists from the front until both are empty. Each round takes the head of the
    /// longer list (nodes1 on a tie), searches the other list for its partner, removes whatever was
    /// paired and records a pair. The head is always removed, so the loop always ends.
    /// </summary>
    private static List<NodePair> BuildNodePairsList(List<Node> nodes1, List<Node> nodes2, CompareSettings settings) {
      var nodePairs = new List<NodePair>();

      Node targetNode1;
      Node targetNode2;

      Node node1;
      Node node2;

      // The non-short-circuit | evaluates both sides every round, so node2 is refreshed even while
      // nodes1 still has a head.
      while ((node1 = nodes1.FirstOrDefault()) != null | (node2 = nodes2.FirstOrDefault()) != null) {

        var orderMismatch = false;
        var nodeType = NodeType.Unknown;

        if (node1 == null) {
          targetNode1 = null;
          targetNode2 = node2;
          nodeType = node2.NodeType;
        } else if (node2 == null) {
          targetNode1 = node1;
          targetNode2 = null;
          nodeType = node1.NodeType;
        } else {

          // Here the order flag ends up true when the partner is not at the front of nodes2.
          if (nodes1.Count >= nodes2.Count) {
            targetNode1 = node1;
            targetNode2 = Node.FindNodePair(node1, nodes2, settings);
            nodeType = node1.NodeType;

            if (targetNode2 != null) {
              var targetNode1Position = nodes1.TakeWhile(p => p.GetLocalXPath(false) == targetNode1.GetLocalXPath(false) && (object)p != (object)targetNode1).Count();
              var targetNode2Position = nodes2.TakeWhile(p => p.GetLocalXPath(false) == targetNode2.GetLocalXPath(false) && (object)p != (object)targetNode2).Count();

              orderMismatch = targetNode1Position != targetNode2Position;
              orderMismatch = nodes2.IndexOf(targetNode2) > 0;

              // When node order counts, an out-of-place partner is dropped: the head is recorded
              // alone (later Missing) and the partner stays in its list to be paired later. For
              // attributes the partner is kept when IgnoreAttributesOrder is set. E.g. with nodes1
              // [a, b] and nodes2 [b, a], a's partner is at index 1, so a is recorded alone. Then
              // nodes1 [b] is shorter, so nodes2's head b pairs with b, and finally nodes2's a is
              // recorded alone.
              var order = false;

              order = orderMismatch && (settings.IgnoreNodesOrder == false);

              if (nodeType == NodeType.Attribute && settings.IgnoreAttributesOrder)
                order = order && (settings.IgnoreAttributesOrder == false);

              if (order)
                targetNode2 = null;

            }
          } else {
            // Mirror of the branch above with the lists' roles swapped; here the order flag means
            // the partner is not at the front of nodes1.
            targetNode1 = Node.FindNodePair(node2, nodes1, settings);
            targetNode2 = node2;
            nodeType = node2.NodeType;

            if (targetNode1 != null) {
              var targetNode1Position = nodes1.TakeWhile(p => p.GetLocalXPath(false) == targetNode1.GetLocalXPath(false) && (object)p != (object)targetNode1).Count();
              var targetNode2Position = nodes2.TakeWhile(p => p.GetLocalXPath(false) == targetNode2.GetLocalXPath(false) && (object)p != (object)targetNode2).Count();

              orderMismatch = targetNode1Position != targetNode2Position;
              orderMismatch = nodes1.IndexOf(targetNode1) > 0;


              var order = false;

              order = orderMismatch && (settings.IgnoreNodesOrder == false);

              if (nodeType == NodeType.Attribute && settings.IgnoreAttributesOrder)
                order = order && (settings.IgnoreAttributesOrder == false);

              if (order) {
                targetNode1 = null;
              }
            }
          }
        }

        if (targetNode1 != null)
          nodes1.Remove(targetNode1);

        if (targetNode2 != null)
          nodes2.Remove(targetNode2);

        nodePairs.Add(new NodePair(targetNode1, targetNode2, nodeType, orderMismatch));
      }

      return nodePairs;
    }

    /// <summary>
    /// Classifies each pair by priority. A type whose bits are all in the IgnoreNodeTypes mask
    /// gives Ignored, and a path accepted by settings.Exclude on either side gives Excluded. A
    /// missing side gives Missing; otherwise the per-type comparison gives Equal or Different, each
    /// in its order-mismatch form when the pair was flagged. NodePair uses reference equality, so
    /// each pair is its own key.
    /// </summary>
    private static Dictionary<NodePair, CompareResult> GetComparationResults(List<NodePair> nodePairs, CompareSettings settings) {
      var results = new Dictionary<NodePair, CompareResult>();

      foreach (var nodePair in nodePairs) {

        var result = CompareResult.Unknown;

        if ((settings.IgnoreNodeTypes & nodePair.NodeType) == nodePair.NodeType) {
          result = CompareResult.Ignored;
        } else
          if ((nodePair.Node1 != null && settings.Exclude(nodePair.Node1.GetXPath(false)))
            || (nodePair.Node2 != null && settings.Exclude(nodePair.Node2.GetXPath(false)))) {
          result = CompareResult.Excluded;
        } else {
          if (nodePair.Node1 == null || nodePair.Node2 == null) {
            result = CompareResult.Missing;
          } else {
            var equals = Node.Equals(nodePair.Node1, nodePair.Node2, settings);
            if (equals) {
              result = nodePair.OrderMismatch ? CompareResult.OrderMismatchEqual : CompareResult.Equal;
            } else {
              result = nodePair.OrderMismatch ? CompareResult.OrderMismatchDifferent : CompareResult.Different;
            }
          }
        }
        results.Add(nodePair, result);
      }

      return results;
    }


    /// <summary>
    /// Returns only the top-level results, each tied to the two documents; deeper results hang off
    /// each result's Children.
    /// </summary>
    public static ReadOnlyCollection<NodeCompareResult> Compare(Document doc1, Document doc2, CompareSettings settings) {


      var nodePairs = BuildNodePairsList(doc1.children.ToList(), doc2.children.ToList(), settings);

      var results = GetComparationResults(nodePairs, settings);

      var nodeCompareResults = new List<NodeCompareResult>();

      foreach (var result in results) {

        var nodeCompareResult = new NodeCompareResult(
          doc1,
          doc2,
          result.Key.Node1,
          result.Key.Node2,
          result.Value
          );

        // Only equal pairs are descended into, so children of a Missing or Different node get no
        // results.
        if (nodeCompareResult.Result == CompareResult.Equal || nodeCompareResult.Result == CompareResult.OrderMismatchEqual) {
          Node.CompareNodes(nodeCompareResult, settings);
        }

        nodeCompareResults.Add(nodeCompareResult);
      }
      return new ReadOnlyCollection<NodeCompareResult>(nodeCompareResults);
    }

    /// <summary>
    /// Builds the child results of one pair by pairing Node1's children against Node2's. Each new
    /// result adds itself to parentResult.Children through its constructor, and equal ones are
    /// expanded in turn, so the recursion follows the depth of the trees.
    /// </summary>
    private static void CompareNodes(NodeCompareResult parentResult, CompareSettings settings) {

      var nodePairs = default(List<NodePair>);

      if (parentResult.Node1 != null && parentResult.Node2 != null) {
        nodePairs = BuildNodePairsList(parentResult.Node1.children.ToList(), parentResult.Node2.children.ToList(), settings);
      } else
        if (parentResult.Node1 != null && parentResult.Node2 == null) {
        nodePairs = BuildNodePairsList(parentResult.Node1.children.ToList(), new List<Node>(), settings);
      } else
        if (parentResult.Node1 == null && parentResult.Node2 != null) {
          nodePairs = BuildNodePairsList(new List<Node>(), parentResult.Node2.children.ToList(), settings);
        } else {
          return;
        }

      var results = GetComparationResults(nodePairs, settings);

      foreach (var compareResult in results) {

        var nodeCompareResult = new NodeCompareResult(
          parentResult,
          compareResult.Key.Node1,
          compareResult.Key.Node2,
          compareResult.Value
          );

        if (nodeCompareResult.Result == CompareResult.Equal || nodeCompareResult.Result == CompareResult.OrderMismatchEqual) {
          Node.CompareNodes(nodeCompareResult, settings);
        }
      }
    }

    /// <summary>
    /// The same instance counts as equal, a single null side does not, and differing types never
    /// match. Same-type nodes go to their type's own Compare, and a type without a case, such as
    /// Document, throws.
    /// </summary>
    private static bool Equals(Node node1, Node node2, CompareSettings settings) {
      if (object.ReferenceEquals(node1, node2))
        return true;

      if (node1 == null || node2 == null)
        return false;

      if (node1.NodeType != node2.NodeType)
        return false;

      switch (node1.NodeType) {
        case NodeType.Attribute:
          return Attribute.Compare(node1 as Attribute, node2 as Attribute, settings);
        case NodeType.Comment:
          return Comment.Compare(node1 as Comment, node2 as Comment, settings);
        case NodeType.Element:
          return Element.Compare(node1 as Element, node2 as Element, settings);
        case NodeType.Text:
          return Text.Compare(node1 as Text, node2 as Text, settings);
        case NodeType.ProcessingInstruction:
          return ProcessingInstruction.Compare(node1 as ProcessingInstruction, node2 as ProcessingInstruction, settings);
        case NodeType.CData:
          return CData.Compare(node1 as CData, node2 as CData, settings);
        default:
          break;
      }
      throw new InvalidOperationException("Invalid Node Type");
    }
  }
}
