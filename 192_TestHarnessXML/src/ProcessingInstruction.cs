/*
 * A processing instruction node. ReadXml copies the target name and data from a reader positioned
 * on one, WriteXml writes them back, and Compare decides whether two instructions match under the
 * comparison settings.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TestHarness.XML {
  public sealed class ProcessingInstruction : Node {
    public ProcessingInstruction(Node parent, string name = "", string value = "")
      : base(parent) {
      this.Name = name;
      this.Value = value;
    }

    public string Name { get; private set; }
    public string Value { get; private set; }

    public override void ReadXml(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.ProcessingInstruction)
        throw new InvalidOperationException("Can not read node of type different than 'ProcessingInstruction'");

      this.Name = reader.Name;
      this.Value = reader.Value;
      this.Depth = reader.Depth;
    }

    public override void WriteXml(XmlWriter writer) {
      writer.WriteProcessingInstruction(this.Name, this.Value);
    }

    protected override string GetLocalXPath(bool includeIndex) {
      if (includeIndex) {
        var localNameXPath = this.GetLocalXPath(false);
        // Every processing instruction has the same step, so the index is the 1-based position
        // among sibling processing instructions, e.g. the third one gives
        // "processing-instruction()[3]".
        var elementsWithOccurrence = this.Parent.Children.Where(p => p.NodeType == this.NodeType).Cast<ProcessingInstruction>().Where(p => p.GetLocalXPath(false) == localNameXPath).ToList();
        return string.Format("{0}[{1}]", localNameXPath, elementsWithOccurrence.IndexOf(this) + 1);
      }
      return "processing-instruction()";
    }

    internal static bool Compare(ProcessingInstruction node1, ProcessingInstruction node2, CompareSettings settings) {
      if (node1 == null || node2 == null)
        throw new ArgumentNullException("node");

      // Names follow the node-name case rule (both IgnoreCase and IgnoreCaseInNodeNames must be
      // set), while values ignore case on IgnoreCase alone.
      var scn = settings.IgnoreCase && settings.IgnoreCaseInNodeNames ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
      var sc = settings.IgnoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;

      if (!node1.Name.Equals(node2.Name, scn))
        return false;

      // Normalize collapses whitespace runs, so "a \n b" equals "a b". Strip only trims the ends,
      // so " x " equals "x" but "a  b" does not equal "a b". Any other option leaves the value
      // uncompared.
      switch (settings.WhitespaceOption) {
        case CompareSettings.WhitespaceCompareOptions.None:
          if (!node1.Value.Equals(node2.Value, sc))
            return false;
          break;
        case CompareSettings.WhitespaceCompareOptions.Normalize:
          if (!node1.Value.ToNormalForm().Equals(node2.Value.ToNormalForm(), sc))
            return false;
          break;
        case CompareSettings.WhitespaceCompareOptions.Strip:
          if (!node1.Value.Strip().Equals(node2.Value.Strip(), sc))
            return false;
          break;
      }

      return true;
    }
  }
}
