/*
 * One node of the comparison result tree. Node1 and Node2 are the paired nodes from the first and
 * second document, either of which may be null, and Result classifies the pair. Root results take
 * both documents directly, while child results take their parent, link themselves into its
 * Children and inherit its documents, so all results in one tree refer to the same two documents.
 */
using System;
using System.Collections.ObjectModel;

namespace TestHarness.XML {
  public sealed class NodeCompareResult {
    /// <summary>
    /// Only the child constructor adds to this list; other code sees it through the read-only
    /// Children view.
    /// </summary>
    private ObservableCollection<NodeCompareResult> children;


    internal NodeCompareResult(Document document1, Document document2, Node node1, Node node2, CompareResult result = CompareResult.Equal)
      : this(node1, node2, result) {

      if (document1 == null)
        throw new ArgumentNullException("document1");
      if (document2 == null)
        throw new ArgumentNullException("document2");

      this.Document1 = document1;
      this.Document2 = document2;
    }

    internal NodeCompareResult(NodeCompareResult parent, Node node1, Node node2, CompareResult result = CompareResult.Equal)
      : this(node1, node2, result) {
      if (parent == null)
        throw new ArgumentNullException("parent");

      this.Parent = parent;
      // Linking into the parent here is what builds the tree, so callers need not keep the new
      // object.
      this.Parent.children.Add(this);

      this.Document1 = parent.Document1;
      this.Document2 = parent.Document2;
    }

    private NodeCompareResult(Node node1, Node node2, CompareResult result) {
      this.children = new ObservableCollection<NodeCompareResult>();
      this.Children = new ReadOnlyObservableCollection<NodeCompareResult>(this.children);

      this.Node1 = node1;
      this.Node2 = node2;

      this.Result = result;
    }

    public Document Document1 { get; private set; }
    public Document Document2 { get; private set; }
    public NodeCompareResult Parent { get; private set; }
    public ReadOnlyObservableCollection<NodeCompareResult> Children { get; private set; }
    public Node Node1 { get; private set; }
    public Node Node2 { get; private set; }
    public CompareResult Result { get; private set; }
  }
}
